using UnityEngine;

// Tank (坦克): the player's tank (ArGameZombie, TankMoveController) at (0,1.5,0) facing +z on the ground, the camera rig on it
// (the camera turns with the phone and carries the cannon's aim), three spawn points ahead (each a PositionManager with two
// points nearer the player; the middle one and its points are within a tank's attack range of the player) and the enemy
// tanks tank1..5 (4, 5 laser).
public static partial class Scenes
{
    static void Tank()
    {
        Kit.Common(ReciveBluetooth.GAMETYPE.坦克);
        for (int i = 1; i <= 5; i++) TankPrefab("tank" + i, i >= 4);
        // effects nothing in src destroys delete themselves
        foreach (var n in new[] { "Explosion", "TankAttack_eff", "GroundHit_01" })
            Kit.Prefab(GameType.Tank, PrefabType.Effect, n, go => Kit.Add<WFX_Demo_DeleteAfterDelay>(go, d => d.delay = 2));
        foreach (var n in new[] { "Die", "FireEffect" }) Kit.Prefab(GameType.Tank, PrefabType.Effect, n, go => { });
        Kit.Prefab(GameType.Tank, PrefabType.Effect, "Tank_Explode", go =>
        {
            Kit.Obj("ExplodePoint", go.transform, new Vector3(0, -0.5f, 0));
            for (int i = 0; i < 3; i++) Kit.Add<Rigidbody>(Kit.Obj("part" + i, go.transform, new Vector3(i - 1, 0, 0)));
            Kit.Add<Tank_Explode>(go);
        });
        // ID 0: the player's shell (tagged bullet: the tank it hits shows Explosion); ID 1: the enemies' shell
        Kit.Prefab(GameType.Tank, PrefabType.ItemPrefab, "ZombieBullet", go => Shell(go, 0, "bullet"));
        Kit.Prefab(GameType.Tank, PrefabType.ItemPrefab, "TankBullet", go => Shell(go, 1, null));
        Kit.Prefab(GameType.Tank, PrefabType.ItemPrefab, "EnableBullet", go => { });

        Kit.Box(Kit.Obj("Ground", null, new Vector3(0, -0.5f, 0), "gound"), new Vector3(400, 1, 400));

        var ui = Kit.UICamera(new Vector3(0, -1000, -10), null, 1, "UICamera");
        var hurt = Kit.Overlays(ui, "hpDemage", "hpDemage1");
        var uiPoint = Kit.Obj("zxUI", ui.transform).transform;

        Kit.ZX(ui.transform);

        var player = Kit.Obj("PlayerTank", null, new Vector3(0, 1.5f, 0), "Player", "body");
        var t = player.transform;
        Kit.Box(player, new Vector3(4, 3, 6));
        var cam = Kit.MainCamera(Vector3.zero, Kit.Obj("CameraRig", t, new Vector3(0, 0.5f, 0)).transform);
        Kit.Add<GyroController>(cam.gameObject);
        Kit.Add<ZombieAimHit>(cam.gameObject, a => { a.CrossPoint = Kit.Obj("CrossPoint", cam.transform, new Vector3(0, 0, 11)).transform; a.myUIPoint = uiPoint; });
        // the laser beam: from the muzzle to the hit point (GameObject11 when nothing is hit)
        Kit.Add<LineRenderer>(player);
        foreach (var n in new[] { "LaserTargetHitEmit", "LaserFiringEmit" }) Kit.Obj(n, t, new Vector3(0, 0.5f, 3.5f));
        Kit.Obj("GameObject11", t, new Vector3(0, 0.5f, 100));
        var turret = Kit.Obj("turret", t, new Vector3(0, 0.5f, 0));
        var spawns = new System.Collections.Generic.List<Transform>();
        foreach (var x in new[] { 0, -25, 25 })
        {
            var p = Kit.Obj("CreatZombiePosition" + spawns.Count, null, new Vector3(x, 0, x == 0 ? 25 : 40));
            Kit.Obj("pos0", p.transform, new Vector3(-12, 0, -15));
            Kit.Obj("pos1", p.transform, new Vector3(12, 0, -15));
            Kit.Add<PositionManager>(p);
            spawns.Add(p.transform);
        }
        Kit.Add<ArGameZombie>(player, a =>
        {
            a.PlayerHp = 5000;
            a.CreatZombiePosition = spawns;
            // the cannon fires where the phone points: the shell comes down 60 ahead of the camera
            a.Fireposition = Kit.Obj("Fireposition", cam.transform, new Vector3(0, 0, 3.5f)).transform;
            a.Shootpos = Kit.Obj("Shootpos", cam.transform, new Vector3(0, -2, 60)).transform;
            a.BulletAim = Kit.Obj("BulletAim", cam.transform, new Vector3(0, -2, 1000)).transform;
            a.HurtPic = hurt;
            a.TankAttackSmoke = Kit.Add<ParticleSystem>(Kit.Obj("TankAttackSmoke", a.Fireposition));
            a.TankAttackAnim = Kit.Add<Animator>(turret);
            a.breakTexList = Kit.Assets<Texture2D>("break");
            a.uCamera = ui;
            a.myUIPoint = uiPoint;
        });
        Kit.Add<TankMoveController>(player);
    }

    // an enemy tank: Monster box on layer body, the turret (Attackpos, ZombieLaser) that turns to the player, the attack
    // range (ZombieHitpoint trigger) and the HUD anchor
    static void TankPrefab(string name, bool highGrade)
    {
        Kit.Prefab(GameType.Tank, PrefabType.RolePrefab, name, go =>
        {
            go.tag = "Monster";
            go.layer = LayerMask.NameToLayer("body");
            Kit.Box(go, new Vector3(4, 3, 6), false, new Vector3(0, 1.5f, 0));
            Kit.Obj("HUDHelper", go.transform, new Vector3(0, 4, 0));
            var turret = Kit.Obj("turret", go.transform, new Vector3(0, 1.5f, 0)).transform;
            var laser = Kit.Obj("Laser", turret, new Vector3(0, 0, 4));
            foreach (var n in new[] { "LaserGunfire", "LaserHit" }) Kit.Obj(n, laser.transform);
            Kit.Add<LineRenderer>(Kit.Obj("LaserLine", laser.transform));
            var hit = Kit.Obj("ZombieHitpoint", go.transform);
            Kit.Box(hit, new Vector3(50, 4, 50), true, new Vector3(0, 1.5f, 0));
            Kit.Add<ZombieHitpoint>(hit);
            Kit.Add<ZombieMove>(go, m =>
            {
                m.IsHighGrade = highGrade;
                m.Attackpos = Kit.Obj("Attackpos", turret, new Vector3(0, 0, 4)).transform;
                m.AttackedPos = Kit.Obj("AttackedPos", go.transform, new Vector3(0, 1.5f, 0)).transform;
                Kit.Set(m, "m_ZombieLaser", Kit.Add<ZombieLaser>(laser));
            });
        });
    }

    static void Shell(GameObject go, int id, string tag)
    {
        if (tag != null) go.tag = tag;
        Kit.Box(go, new Vector3(0.5f, 0.5f, 0.5f), true);
        Kit.Add<ZombieBullet>(go, b => { b.ID = id; b.speed = 60; b.Demage = 200; });
    }
}
