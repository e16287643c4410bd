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
        Kit.Effects(GameType.Jurassic, "Die", "red_blood", "JUR_AttackGound");

        var (cam, ui, hurt) = WalkingPlayer(rb);
        Kit.Add<NavMeshObstacle>(cam.transform.parent.gameObject);
        var p = Kit.Add<JUR_PlayerCtrl>(cam.gameObject, x =>
        {
            x.CrossPoint = rb.obj;
            x.zxUI = Kit.Obj("zxUI", ui.transform).transform;
            x.HurtPic = hurt;
            x.breakTexList = Kit.Assets<Texture2D>("break");
        });
        // both guns also aim their crosshair through the NGUI camera
        Kit.Set(p, "m_Guns", new GunBase[] {
            Kit.Gun<JUR_GunAK47>(p.transform, "GunAK47", 30, 30, true, ui, p.zxUI),
            Kit.Gun<JUR_GunGatlin>(p.transform, "GunGatlin", 100, 20, true, ui, p.zxUI) });

        Kit.ZX();
        Regions(Kit.Add<JUR_SceneCtrl>(Kit.Obj("JUR_SceneCtrl")), 4);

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
}
