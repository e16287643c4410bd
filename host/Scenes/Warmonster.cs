using UnityEngine;
using UnityEngine.AI;

// Warmonster (魔兽追猎). MsScene and MsMonsterPrefab are shared with Zombie (丧尸): both run MsManager/MsCreatMonster.
public static partial class Scenes
{
    static void Warmonster()
    {
        var (m, ui) = MsScene(GameType.Warmonster, ReciveBluetooth.GAMETYPE.魔兽追猎, MsCreatMonster.SceneType.ms, "green_blood_big");
        // msMonster1..3 bite, 4 breathes fire, 5 throws monsterBullet from afar
        for (int i = 1; i <= 5; i++) MsMonsterPrefab(GameType.Warmonster, "msMonster" + i, i == 5 ? 1 : i == 4 ? 2 : 0, 60 + 20 * i, 5 + 2 * i);
        var ak = Kit.Gun<GunAK47_Warmonster>(m.transform, "GunAK47", 30, 20, true, ui, m.myUIPoint);
        var gatlin = Kit.Gun<GunGatlin_Warmonster>(m.transform, "GunGatlin", 100, 30, true);
        Kit.Set(gatlin, "m_ZxHelper", m.transform);
        Kit.Set(m, "m_Guns", new GunBase[] { ak, gatlin });
    }

    // The player who walks from region to region (Warmonster, Zombie, Jurassic): a NavMeshAgent "Player" holding "mine"
    // (the target monsters go for) and the main camera (turned by the phone) with the crosshair (ReciveBluetooth's
    // obj/obj1), and the NGUI camera with the hit overlays; returns the camera, the NGUI camera and its HurtPic.
    static (Camera, Camera, GameObject) WalkingPlayer(ReciveBluetooth rb)
    {
        var player = Kit.Obj("Player");
        Kit.Add<NavMeshAgent>(player, a => a.speed = 20);
        Kit.Box(Kit.Obj("mine", player.transform, null, "target"), new Vector3(6, 6, 6));
        var cam = Kit.MainCamera(Vector3.zero, player.transform);
        Kit.Add<GyroController>(cam.gameObject);
        rb.obj = Kit.Obj("CrossPoint", cam.transform, new Vector3(0, 0, 11)).transform;
        rb.obj1 = Kit.Obj("CrossPoint1", cam.transform, new Vector3(0, 0, 11)).transform;
        var ui = Kit.UICamera(new Vector3(0, 0, -100));
        return (cam, ui, Kit.Overlays(ui, "hpDemage", "hpDemage1", "hpDemage2", "hpDemage3"));
    }

    // The player (NavMeshAgent parent, camera with MsManager, "mine" tagged target), crosshair, HUD, regions and a bucket.
    static (MsManager, Camera) MsScene(GameType game, ReciveBluetooth.GAMETYPE type, MsCreatMonster.SceneType sceneType, string blood)
    {
        var rb = Kit.Common(type);
        Kit.Prefab(GameType.Warmonster, PrefabType.ItemPrefab, "monsterBullet", go => { Kit.Add<MsMonsterBullet>(go); Kit.Box(go, Vector3.one, true); });
        Kit.Effects(game, blood, "AttackGound");

        var (cam, ui, hurt) = WalkingPlayer(rb);
        var m = Kit.Add<MsManager>(cam.gameObject, x =>
        {
            x.CrossPoint = rb.obj;
            x.myUIPoint = Kit.Obj("zxUI", ui.transform).transform;
            x.HurtPic = hurt;
            x.breakTexList = Kit.Assets<Texture2D>("break");
        });

        Kit.ZX();
        Regions(Kit.Add<MsCreatMonster>(Kit.Obj("MsCreatMonster"), c => c.sceneType = sceneType), sceneType == MsCreatMonster.SceneType.ms ? 3 : 5);

        // off the centre line: the joystick aims at it (x,y = 767,511)
        var bucket = Kit.Obj("Bucket", null, new Vector3(-2, 0, 22), "Bucket", "ABC");
        Kit.Box(bucket, new Vector3(1.5f, 2, 1.5f));
        Kit.Add<MS_Bucket>(bucket, b => { Kit.Set(b, "explodePrefab", Engine.Prefab("Explode", e => Kit.Add<MsDestoryObject>(e))); Kit.Set(b, "radius", 3f); });
        return (m, ui);
    }

    // the regions of a monster spawner (MsCreatMonster, JUR_SceneCtrl): region r sits at z = 60r on the camera's line
    // (movePoints from region 1 on); its monsters are born 30 and 36 ahead of it
    static void Regions(Component spawner, int count)
    {
        var moves = new Transform[count - 1];
        for (int r = 0; r < count; r++)
        {
            if (r > 0) moves[r - 1] = Kit.Obj("movePoint" + r, null, new Vector3(0, 0, 60 * r)).transform;
            Kit.Set(spawner, "region" + (r + 1) + "BornPoints", new[] {
                Kit.Obj("born" + r + "a", null, new Vector3(0, 0, 60 * r + 30)).transform,
                Kit.Obj("born" + r + "b", null, new Vector3(0, 0, 60 * r + 36)).transform });
        }
        Kit.Set(spawner, "movePoints", moves);
    }

    // kind 0 bites (NearAttack), 1 shoots monsterBullet from afar (FarAttack), 2 breathes fire (FireAttack)
    static void MsMonsterPrefab(GameType game, string name, int kind, int hp, int damage)
    {
        Kit.Prefab(game, PrefabType.RolePrefab, name, go =>
        {
            go.tag = "npc";
            go.layer = LayerMask.NameToLayer("ABC");
            Kit.Box(go, new Vector3(2, 2, 2));
            Kit.Add<NavMeshAgent>(go, a => a.speed = 5);
            Kit.Add<NavMeshObstacle>(go);
            var anim = Kit.Add<Animator>(go);
            anim.AddState("Walk", 1, null, "isWalk", true);
            var attack = anim.AddState("Attack", 1, "isAttack");
            anim.AddState("Die", 2, "isDie");
            Kit.Obj("HUDHelper", go.transform, new Vector3(0, 2, 0));
            if (game == GameType.Zombie) Kit.Add<ParticleSystem>(Kit.Obj("Blood", go.transform));
            var m = Kit.Add<MsMonster>(go, x =>
            {
                x.monsterType = kind == 1 ? MsMonster.MONSTER_TYPE.far : MsMonster.MONSTER_TYPE.near;
                x.curHP = hp;
                x.myDemage = damage;
                x.attackTimeInterval = 1.5f;
                x.attackDistance = kind == 1 ? 15 : 4;
                x.audioID_attack = 4;
                x.audioID_die = 5;
            });
            if (kind == 1)
            {
                m.shootPos = Kit.Obj("shootPos", go.transform, new Vector3(0, 1, 1)).transform;
                attack.Event(0.5f, "FarAttack");
                return;
            }
            var hit = Kit.Obj("Hitpoint", go.transform);
            Kit.Add<MsMonsterHitpoint>(hit);
            Kit.Box(hit, new Vector3(10, 4, 10), true).enabled = false;
            if (kind == 2)
            {
                m.fire = Kit.Add<ParticleSystem>(Kit.Obj("fire", go.transform));
                attack.Event(0.3f, "FireAttack").Event(0.8f, "FireAttack1");
            }
            else attack.Event(0.4f, "NearAttack").Event(0.7f, "NearAttack_reset");
        });
    }
}
