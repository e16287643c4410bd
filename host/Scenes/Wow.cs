using UnityEngine;

// Wow (战地, battlefield): the Sniper scene (Scenes.JJScene) with three legs round waypoints, an AK47 and the sniper rifle,
// and boxes: "Box" is pushed and renamed on each shot, "Box4" bursts into its pieces.
public static partial class Scenes
{
    static void Wow()
    {
        var p = JJScene(GameType.Wow, ReciveBluetooth.GAMETYPE.战地, 3);
        var ak = Kit.Gun<GunAK47_Wow>(p.mainCamera.transform, "GunAK47", 50, 50, true, p.uCamera, p.zx.transform);
        Kit.Set(p, "m_Guns", new GunBase[] { ak, Kit.Gun<GunSniper>(p.mainCamera.transform, "GunSniper", 0, 0, false) });

        var box = Kit.Obj("Box", null, new Vector3(6, 0, 15), "Box");
        Kit.Box(box, new Vector3(2, 2, 2), false, new Vector3(0, 1, 0));
        Kit.Add<Rigidbody>(box, r => r.useGravity = false);    // it rests on the ground (no collision response here)
        var burst = Kit.Obj("Box4", null, new Vector3(-6, 0, 15), "Box");
        Kit.Box(burst, new Vector3(2, 2, 2), false, new Vector3(0, 1, 0));
        for (int i = 0; i < 2; i++)
        {
            var piece = Kit.Obj("piece" + i, burst.transform, new Vector3(0, 0.5f + i, 0));
            Kit.Box(piece, Vector3.one).enabled = false;
            Kit.Add<Rigidbody>(piece, r => { r.isKinematic = true; r.useGravity = false; r.constraints = RigidbodyConstraints.FreezeAll; });
        }
    }
}
