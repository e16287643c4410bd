/*
 * Builds the tower-defence level as live objects. Monster, bullet and effect prefabs are
 * registered first, then the camera, the trigger volumes around the origin, the
 * DefensiveTowerGameManager with its wave animator and HUD pieces, and finally the three towers.
 * An id (1 arrow, 2 electric tower or monster bullet, 3 fire) picks each tower's and each bullet's
 * behaviour. The manager is filled in its Add callback, but its tower list and Show objects are
 * assigned only once the loop has created them.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// TowerDefence (塔防). Monsters are born at z = 60 and walk down the z axis to the exit (the headquarters at the origin),
// passing the bow (z 40..50) and fire (z 25..35) towers; ranged ones and bosses stop at the HeadquartersTower trigger
// (edge z 15), melee ones at InHeadTower (edge z 5), both inside the electric tower's reach (z 2..18). The camera stands
// behind the exit looking up the path.
public static partial class Scenes
{
    static void TowerDefence()
    {
        const GameType g = GameType.TowerDefence;
        Kit.Common(ReciveBluetooth.GAMETYPE.塔防);
        // TowerMonster2 shoots (id 1), 5 and 6 hit (id 2, 3); the bosses 1 (hits) and 3 (shoots) stop at the headquarters (id 4)
        TowerMonster("TowerMonster2", 1, true);
        TowerMonster("TowerMonster5", 2, false);
        TowerMonster("TowerMonster6", 3, false);
        TowerMonster("TowerMonster1", 4, false);
        TowerMonster("TowerMonster3", 4, true);
        // The monster bullet, id 2, is slower and weaker than tower shots: speed 15 and attack 15,
        // against speed 30 with attack 20 or 30 for arrows and fire balls.
        Kit.Prefab(g, PrefabType.ItemPrefab, "MonsterBullet", go => TowerBullet(go, 2, 15, 15));
        foreach (var n in new[] { "GMTOWER", "Blood_Around", "FireArrow", "ArrowEff", "BossEff", "ElectricEff", "FireEff", "MonsterEff" })
            Kit.Prefab(g, PrefabType.Effect, n, go => { });

        var cam = Kit.MainCamera(new Vector3(0, 1.5f, -3));
        Kit.Add<GyroController>(cam.gameObject);
        var fire = Kit.GunFire(cam.transform, new Vector3(0.3f, -0.3f, 0.5f));
        var ui = Kit.UICamera(new Vector3(0, 1000, 0));

        var exit = Kit.Obj("ExitPos", null, Vector3.zero, "Player");
        Kit.Box(exit, new Vector3(2, 4, 2), true);
        var hq = Kit.Obj("HeadquartersTower", null, Vector3.zero, "HeadquartersTower");
        Kit.Box(hq, new Vector3(30, 6, 30), true);
        Kit.Box(Kit.Obj("InHeadTower", null, Vector3.zero, "InHeadTower"), new Vector3(10, 6, 10), true);
        var shuijin = Kit.Obj("TowerShuijin", hq.transform, new Vector3(0, 3, 0)).transform;
        var chuizi = Kit.Obj("Chuizi", hq.transform);
        chuizi.SetActive(false);

        var go = Kit.Obj("DefensiveTowerGameManager");
        Kit.Add<AudioSource>(go);
        Kit.Obj("HUDHelper", go.transform, new Vector3(0, 4, 2));
        var wave = Kit.Add<Animator>(Kit.Obj("WaveAnimation"));
        // The infinite Empty state keeps the animator idle until the Delay trigger starts the
        // 3-second Interlude. That state's event at 2.5 s raises JustCreatMonster, so a wave is
        // spawned just before the interlude ends.
        wave.AddState("Empty", float.PositiveInfinity);
        wave.AddState("Interlude", 3, null, "Delay").Event(2.5f, "JustCreatMonster");
        Kit.Add<ListenerAnimator>(wave.gameObject);
        var line = Kit.Add<LineRenderer>(Kit.Obj("LineShoot"), l => l.enabled = false);
        var m = Kit.Add<DefensiveTowerGameManager>(go, x =>
        {
            x._audioList = Kit.Assets<AudioClip>("td", 17);
            x.Aggressivity = 2.2f;   // a hit of attack A costs the headquarters A HP
            // Monsters are born at x 0 and x 8 on z 60, and bosses a little further back at x ±8,
            // z 64.
            x.MonsterCreat = new[] { Kit.Obj("MonsterCreat0", null, new Vector3(0, 0, 60)).transform, Kit.Obj("MonsterCreat1", null, new Vector3(8, 0, 60)).transform };
            x.BossPostion = new[] { Kit.Obj("BossPostion0", null, new Vector3(-8, 0, 64)).transform, Kit.Obj("BossPostion1", null, new Vector3(8, 0, 64)).transform };
            x._ExitPos = exit.transform;
            x.TowerShuijin = shuijin;
            x.Shuijing = Engine.Asset<Material>("Shuijing");
            x.WaveAnimation = wave;
            x.CheckPoint = Kit.Add<Text>(Kit.Obj("CheckPoint"), t => t.text = "第  一  波");
            x.CurWave = Kit.Add<Text>(Kit.Obj("CurWave"));
            x.TowerHp = Kit.Add<Image>(Kit.Obj("TowerHp"));
            x.BossHp = Kit.Add<Image>(Kit.Obj("BossHp"));
            x.HeadquartersTower = Kit.Add<Animation>(hq, a => a.AddClip("death", 2));
            x._lineShoot = line;
            Kit.Set(x, "m_GunFireFrameAnimation", fire);
            x.Aimpos = Kit.Obj("Aimpos", ui.transform, new Vector3(0, 0, 10)).transform;
            x.uCamera = ui;
            // Only the NPC layer's bit is set, and that is the layer TowerMonster puts every
            // monster on, so the mask selects exactly the monsters' layer.
            x.NPCMask = 1 << LayerMask.NameToLayer("NPC");
            x.Chuizi = chuizi;
        });
        var towers = new TowerAttack[3];
        var shows = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Index i picks the name and z together: 0 is ArrowTower at z 45, 1 is ElectricTower
            // at z 10, and 2 is FireTower at z 30.
            var t = Kit.Obj(new[] { "ArrowTower", "ElectricTower", "FireTower" }[i], null, new Vector3(0, 0, new[] { 45, 10, 30 }[i]));
            // The electric tower's box is 16 deep, so it spans z 2..18 around z 10; the others are
            // 10 deep, for example the fire tower's 30 ± 5.
            Kit.Box(t, new Vector3(24, 6, i == 1 ? 16 : 10), true);
            shows[i] = Kit.Obj("Show" + t.name, t.transform);
            shows[i].SetActive(false);
            // Each iteration gets its own copy of the id, so the callback never reads the shared
            // loop variable i, which has moved on if the callback runs later.
            int id = i + 1;
            towers[i] = Kit.Add<TowerAttack>(t, a =>
            {
                a.TowerID = id;
                a.shuijing = shuijin;
                a.Fire = Kit.Obj("Fire", t.transform, new Vector3(0, 8, 0)).transform;   // the top, above the monsters on the path
                if (id == 2) Kit.Add<UVChangLightning>(a.Electric = Kit.Obj("Electric", a.Fire));   // with its LineRenderer
                else a.Bullet = Engine.Prefab(id == 1 ? "Arrow" : "FireBall", b => TowerBullet(b, id, 30, id == 1 ? 20 : 30));
            });
        }
        m.taList = towers;
        // The Show objects follow the loop's tower order: arrow, electric, fire.
        m.ShowArrowTower = shows[0];
        m.ShowElectricTower = shows[1];
        m.ShowFireTower = shows[2];
        Kit.Add<Button>(Kit.Obj("BowTower", ui.transform)).onClick.AddListener(m.BowTower);
    }

    // id 1 arrow, 2 monster bullet (hits the "Player" exit), 3 fire ball (leaves FireSputtering)
    static void TowerBullet(GameObject go, int id, float speed, float attack)
    {
        Kit.Box(go, new Vector3(0.5f, 0.5f, 0.5f), true);
        Kit.Add<Bullet>(go, b =>
        {
            b.id = id;
            b.speed = speed;
            b.Aggressivity = attack;
            // Only fire balls get a FireSputtering prefab; arrows and monster bullets leave the
            // field unset.
            if (id == 3) b.FireSputtering = Engine.Prefab("FireSputtering", f => { });
        });
    }

    static void TowerMonster(string name, int id, bool ranged)
    {
        Kit.Prefab(GameType.TowerDefence, PrefabType.RolePrefab, name, go =>
        {
            go.tag = "Monster";
            go.layer = LayerMask.NameToLayer("NPC");
            Kit.Box(go, new Vector3(2, 3, 2), false, new Vector3(0, 1.5f, 0));
            Kit.Add<Rigidbody>(go, r => r.constraints = RigidbodyConstraints.FreezePositionY);   // DieDown lets it sink
            Kit.Add<NavMeshAgent>(go, a => a.speed = 2);
            var anim = Kit.Add<Animator>(go);
            anim.AddState("Run", 1, null, null, true);
            // Half a second into the 1-second Attack state the hit is raised: LongAttack for
            // ranged monsters, Fs1Attack for melee ones.
            anim.AddState("Attack", 1, "Attack").Event(0.5f, ranged ? "LongAttack" : "Fs1Attack");
            anim.AddState("Die", 1.5f, "Die").Event(1, "DieDown");
            Kit.Obj("HUDHelper", go.transform, new Vector3(0, 3.5f, 0));
            Kit.Add<Moveing>(go, x =>
            {
                x.id = id;
                x.AttakPos = Kit.Obj("AttakPos", go.transform, new Vector3(0, 1.5f, 1)).transform;
                // Melee monsters stop here with no projectile or aim effect names; ranged ones
                // shoot MonsterBullet and show MonsterEff.
                if (!ranged) return;
                Kit.Set(x, "attackPrefabName", "MonsterBullet");
                Kit.Set(x, "effAimName", "MonsterEff");
            });
        });
    }
}
