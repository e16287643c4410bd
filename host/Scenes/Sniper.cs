using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

// Sniper (狙击). JJScene is shared with Wow (战地): both run PlayerController/SniperMove on the JJEnemy prefabs.
public static partial class Scenes
{
    static void Sniper()
    {
        var p = JJScene(GameType.Sniper, ReciveBluetooth.GAMETYPE.狙击, 2);
        Kit.Prefab(GameType.Sniper, PrefabType.ItemPrefab, "bulletJJ", go => Kit.Add<JJBulletPlayer>(go));
        var grenade = Kit.Gun<GunGrenadeLuncher>(p.mainCamera.transform, "GunGrenadeLuncher", 5, 0, false);
        Kit.Set(grenade, "m_NGUICamera", p.uCamera);
        grenade.m_ZX = p.zx;
        Kit.Set(p, "m_Guns", new GunBase[] { Kit.Gun<GunSniper>(p.mainCamera.transform, "GunSniper", 0, 0, false), grenade });
    }

    // The player ("Player": PlayerController, SniperMove, the gyro camera) at (0,1,0) looking along +z, the ground, a bucket,
    // the NGUI sight and crosshair under uCamera, and the enemy positions (each with the "dP" its enemy walks to):
    // POS 30 ahead, then positions2 / POS1 / positions3 30 ahead of the SniperMove targets 60, 120, 180 along z.
    static PlayerController JJScene(GameType game, ReciveBluetooth.GAMETYPE type, int legs)
    {
        bool wow = legs == 3;
        Kit.Common(type);
        for (int i = 1; i <= 5; i++)
        {
            Kit.Prefab(game, PrefabType.RolePrefab, "JJEnemy" + i, go =>
            {
                go.tag = "NPC";
                Kit.Box(go, new Vector3(1.2f, 2, 1.2f), false, new Vector3(0, 1, 0));
                Kit.Obj("HUDHelper", go.transform, new Vector3(0, 2.5f, 0));
                var model = Kit.Obj("model", go.transform);
                var anim = Kit.Add<Animator>(model);
                anim.AddState("idle", 1);
                anim.AddState("walk", 1, null, "isWalk", true);
                anim.AddState("shoot", 1, "shoot").Event(0.3f, "Show").Event(0.6f, "Close");
                anim.AddState("death", 4, "death");
                Kit.Add<ShootAnimation>(model);
                Kit.Add<JJEnemyController>(go, e => { e.animate = anim; e.body = model; e.blood = 300; });
            });
        }
        // the blast of a grenade or bucket: a trigger hurting the enemies in it
        Kit.Prefab(game, PrefabType.Effect, "Exp_Wave_06", go => { Kit.Box(go, new Vector3(8, 8, 8), true); Kit.Add<JJBomb>(go); Kit.Add<WFX_Demo_DeleteAfterDelay>(go); });
        Kit.Effects(game, "Blood_Effect", "AttackGound");

        Kit.Box(Kit.Obj("Ground", null, new Vector3(0, -0.5f, 200), "gound"), new Vector3(400, 1, 800));
        Kit.Box(Kit.Obj("Bucket", null, new Vector3(-6, 0, 20), "Bucket"), new Vector3(1, 1.6f, 1), false, new Vector3(0, 0.8f, 0));

        var uiRoot = Kit.Obj("UI Root", null, new Vector3(0, -1000, 0));
        uiRoot.transform.localScale = Vector3.one * (2f / 720);    // NGUI: 720 pixels high, orthographic size 1
        var ui = Kit.UICamera(Vector3.zero, uiRoot.transform, 1);
        var zx = Kit.ZX(uiRoot.transform).gameObject;
        var sightBG = Kit.Add<UISprite>(Kit.Obj("sightBG", uiRoot.transform), s => s.alpha = 0);
        Kit.Add<TweenAlpha>(sightBG.gameObject, t => t.enabled = false);
        Kit.Add<TweenPosition>(sightBG.gameObject, t => t.enabled = false);
        var sight = Kit.Add<UISprite>(Kit.Obj("sight", uiRoot.transform), s => s.alpha = 0);
        Kit.Add<TweenScale>(sight.gameObject, t => t.enabled = false);
        Kit.Add<TweenPosition>(sight.gameObject, t => t.enabled = false);
        var jump = Kit.Obj("jump", uiRoot.transform);
        Kit.Add<UILabel>(jump);
        Kit.Add<TweenAlpha>(jump, t => { t.from = 1; t.to = 0; t.duration = 3; t.enabled = false; });
        var hurt = Kit.Overlays(uiRoot.transform, "hpDemage", "hpDemage1");

        var player = Kit.Obj("Player", null, new Vector3(0, 1, 0));
        var cam = Kit.MainCamera(Vector3.zero, player.transform);
        Kit.Add<JJGyroController>(cam.gameObject);
        Kit.Add<CameraMotionBlur>(cam.gameObject, b => b.enabled = false);
        var targets = new Transform[legs];
        for (int l = 0; l < legs; l++)
        {
            targets[l] = Kit.Obj("Target" + (l + 1), null, new Vector3(0, 1, 60 * (l + 1))).transform;
            // battlefield legs go round a waypoint on the way
            if (wow) Kit.Add<MoveTarget>(targets[l].gameObject, m => m.movePos = new[] { Kit.Obj("Waypoint" + (l + 1), null, new Vector3(8, 1, 60 * l + 30)).transform });
        }
        Kit.Add<SniperMove>(player, m => { m.Target = targets; Kit.Set(m, "followTarget", Kit.Obj("followTarget", null, player.transform.position).transform); });
        var pc = Kit.Add<PlayerController>(player, x =>
        {
            x.isWOW = wow;
            x.zx = zx;
            x.uCamera = ui;
            x.mainCamera = cam;
            x.sightBG = sightBG;
            x.sight = sight;
            x.HurtPic = hurt;
            x.breakTexList = Kit.Assets<Texture2D>("break");
            x.shootSound = Kit.Add<AudioSource>(player, a => { a.clip = Engine.Asset<AudioClip>("sniperShot"); a.playOnAwake = false; });
            Kit.Set(x, "skillIcon", Kit.Add<Image>(Kit.Obj("skillIcon", uiRoot.transform)));
            Kit.Set(x, "iconImage", new[] { Engine.Asset<Sprite>("iconSmallGun"), Engine.Asset<Sprite>("iconBigGun") });
            x.positions2 = JJPositions("posB", null, 90);
            x.positions3 = wow ? JJPositions("posD", null, 210) : new GameObject[0];
        });
        Kit.Add<Button>(Kit.Obj("ShowButton", uiRoot.transform)).onClick.AddListener(pc.onShowButtonPressed);
        // the NGUI tweens' On Finished callbacks, as set in the Inspector
        sight.GetComponent<TweenScale>().onFinished.Add(new EventDelegate(pc, "onSightFinishScale"));
        sightBG.GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(pc, "onSightPositionChanged"));
        JJPositions("posA", "POS", 30);
        JJPositions("posC", "POS1", 150);
        return pc;
    }

    // five enemy positions across the view, z ahead of the origin, each with its "dP" 6 further
    static GameObject[] JJPositions(string name, string tag, float z)
    {
        var list = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            list[i] = Kit.Obj(name + i, null, new Vector3(i % 2 == 0 ? 5 * i : -5 * i, 0, z + i), tag);
            Kit.Obj("dP", list[i].transform, new Vector3(0, 0, 6));
        }
        return list;
    }
}
