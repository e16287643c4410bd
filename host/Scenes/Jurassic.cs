using UnityEngine;
using UnityEngine.AI;

// Jurassic (侏罗纪): JUR_SceneCtrl spawns the dinosaurs of four regions; JUR_PlayerCtrl (on the camera of the NavMeshAgent
// "Player") fires JUR_GunAK47 / JUR_GunGatlin along the crosshair ray. Region r: the player stands at z = 60r, its
// dinosaurs are born 30 and 36 ahead on the line of fire.
public static partial class Scenes
{
    static void Jurassic()
    {
        var rb = Kit.Common(ReciveBluetooth.GAMETYPE.侏罗纪);
        string[] names = { "Compsognathus", "Dilophosaurus", "Dimetrodon", "Oviraptor", "Tyrannosaurus Rex" };
        for (int i = 0; i < names.Length; i++) JurDinosaur(names[i], 60 + 30 * i, 10 + 5 * i, i % 3);
        foreach (var n in new[] { "Die", "red_blood", "JUR_AttackGound" }) Kit.Prefab(GameType.Jurassic, PrefabType.Effect, n, go => Kit.Add<MsDestoryObject>(go));

        var (cam, ui, hurt) = WalkingPlayer(rb);
        Kit.Add<NavMeshObstacle>(cam.transform.parent.gameObject);
        var p = Kit.Add<JUR_PlayerCtrl>(cam.gameObject, x =>
        {
            x.CrossPoint = rb.obj;
            x.zxUI = Kit.Obj("zxUI", ui.transform).transform;
            x.HurtPic = hurt;
            x.breakTexList = new[] { Engine.Asset<Texture2D>("break0"), Engine.Asset<Texture2D>("break1") };
        });
        Kit.Set(p, "m_Guns", new GunBase[] { JurGun<JUR_GunAK47>(p, ui, "GunAK47", 30, 30), JurGun<JUR_GunGatlin>(p, ui, "GunGatlin", 100, 20) });

        var zx = Kit.Obj("MsZXController");
        var cgun = Kit.Add<Animator>(Kit.Obj("ZxTankCGun", zx.transform));
        cgun.gameObject.SetActive(false);
        Kit.Add<MsZXController>(zx, z => { z.ZxTankAim = Kit.Add<Animator>(Kit.Obj("ZxTankAim", zx.transform)); z.ZxTankCGun = cgun; });

        var scene = Kit.Add<JUR_SceneCtrl>(Kit.Obj("JUR_SceneCtrl"));
        var moves = new Transform[3];
        for (int r = 0; r < 4; r++)
        {
            if (r > 0) moves[r - 1] = Kit.Obj("movePoint" + r, null, new Vector3(0, 0, 60 * r)).transform;
            Kit.Set(scene, "region" + (r + 1) + "BornPoints", new[] {
                Kit.Obj("born" + r + "a", null, new Vector3(0, 0, 60 * r + 30)).transform,
                Kit.Obj("born" + r + "b", null, new Vector3(0, 0, 60 * r + 36)).transform });
        }
        Kit.Set(scene, "movePoints", moves);

        Kit.Box(Kit.Obj("Ground", null, new Vector3(0, -1.5f, 100), "gound", "ABC"), new Vector3(100, 1, 400));
        // beside the first born point, off the line of fire: the joystick aims at it (x,y = 793,511)
        var bucket = Kit.Obj("Bucket", null, new Vector3(-3, 0, 30), "Bucket", "ABC");
        Kit.Box(bucket, new Vector3(1.5f, 2, 1.5f));
        Kit.Add<JUR_BucketCtrl>(bucket, b => Kit.Set(b, "radius", 3f));
    }

    // a dinosaur: collider tagged npc on layer ABC, "Skin", "HUDHelper", a JUR_Hitpoint trigger (on while it bites)
    static void JurDinosaur(string name, int hp, int damage, int hitID)
    {
        Kit.Prefab(GameType.Jurassic, PrefabType.RolePrefab, name, go =>
        {
            go.tag = "npc";
            go.layer = LayerMask.NameToLayer("ABC");
            Kit.Box(go, new Vector3(2, 2, 2));
            Kit.Add<NavMeshAgent>(go, a => a.speed = 5);
            Kit.Add<NavMeshObstacle>(go);
            var anim = Kit.Add<Animator>(go);
            anim.AddState("Idle", 1);
            anim.AddState("Walk", 1, null, "isWalk", true);
            anim.AddState("Attack", 1, "isAttack").Event(0.4f, "NearAttack").Event(0.7f, "NearAttack_reset");
            anim.AddState("Die", 2, "isDie");
            Kit.Add<SkinnedMeshRenderer>(Kit.Obj("Skin", go.transform));
            Kit.Obj("HUDHelper", go.transform, new Vector3(0, 2, 0));
            var hit = Kit.Obj("Hitpoint", go.transform);
            Kit.Add<JUR_Hitpoint>(hit, h => h.hitID = hitID);
            Kit.Box(hit, new Vector3(10, 4, 10), true).enabled = false;
            Kit.Add<JUR_NPCCtrl>(go, x =>
            {
                Kit.Set(x, "curHP", hp);
                Kit.Set(x, "myDemage", damage);
                x.attackTimeInterval = 1.5f;
                x.attackDistance = 4;
                x.audioID_attack = 4;
                x.audioID_die = 5;
            });
        });
    }

    // a Jurassic gun also aims its crosshair through the NGUI camera
    static T JurGun<T>(JUR_PlayerCtrl p, Camera ui, string name, int maxBullet, float attack) where T : GunBase
    {
        var g = Kit.Gun<T>(p.transform, name, maxBullet, attack, true);
        Kit.Set(g, "uCamera", ui);
        Kit.Set(g, "zxUI", p.zxUI);
        return g;
    }
}
