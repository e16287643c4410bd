using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

// Space (太空守卫). TkScene and NpcPrefab are shared with Fish (鱼): both run TkswzSceneCtrl/PlayerCtrl.
public static partial class Scenes
{
    static void Space()
    {
        var (tk, p, myUI) = TkScene(ReciveBluetooth.GAMETYPE.太空守卫, Scene_TYPE.space);
        // monster i: more HP and harder hits
        for (int i = 1; i <= 8; i++) NpcPrefab(GameType.Space, "monster" + i, 40 + 20 * i, 5 + i, 12);
        foreach (var (n, t) in new[] { ("lightBullet", typeof(TK_BulletCtrl)), ("BulletFollow", typeof(TK_FollowBulletCtrl)) })
            Kit.Prefab(GameType.Space, PrefabType.ItemPrefab, n, go =>
            {
                go.AddComponent(t);
                Kit.Box(go, new Vector3(1, 1, 4));
                Kit.Add<Rigidbody>(go, r => r.isKinematic = true);
            });
        Kit.Effects(GameType.Space, "effect_lightExplode", "effect_starExplode");
        // the black hole of the level transition: its disc "c" shows the next level's sky
        tk.BlackHoldePrefab = Engine.Prefab("BlackHole", go => Kit.Add<MeshRenderer>(Kit.Obj("c", go.transform)));
        var waves = Kit.Add<TK_WavesView>(Kit.Obj("waves", myUI.parent));
        Kit.Set(waves, "rawImageAnimations", new[] { Frames("wave0", waves.transform, false), Frames("wave1", waves.transform, false) });
        Kit.Set(p, "waves", waves);
        Kit.Set(p, "shieldEffect", Frames("shieldEffect", myUI.parent, true));
    }

    // ARCamera (gyro) > Main Camera (motion blur, skybox) with the crosshair and the muzzle; the NGUI camera with the HUD
    // pieces PlayerCtrl binds; the crosshair animators; five born points 40..60 ahead.
    static (TkswzSceneCtrl, PlayerCtrl, Transform) TkScene(ReciveBluetooth.GAMETYPE type, Scene_TYPE sceneType)
    {
        Kit.Common(type, 25);
        var ar = Kit.Obj("ARCamera");
        Kit.Add<GyroController>(ar);
        var cam = Kit.MainCamera(Vector3.zero, ar.transform);
        Kit.Add<CameraMotionBlur>(cam.gameObject, b => b.enabled = false);
        Kit.Add<Skybox>(cam.gameObject, s => s.enabled = false);

        var ui = Kit.UICamera(Vector3.zero, Kit.Obj("UI Root", null, new Vector3(0, 1000, 0)).transform, 1);
        var hurt = Kit.Overlays(ui, "hpDemage", "hpDemage1");

        var mz = Kit.ZX();
        var myUI = Kit.Obj("myUIPoint", ui.transform).transform;
        var p = Kit.Add<PlayerCtrl>(cam.gameObject, x =>
        {
            x.HurtPic = hurt;
            x.msZX = mz;
            x.breakTexList = Kit.Assets<Texture2D>("break");
            Kit.Set(x, "bulletPos", Kit.Obj("bulletPos", cam.transform, new Vector3(0, -0.5f, 1)).transform);
            Kit.Set(x, "CrossPoint", Kit.Obj("CrossPoint", cam.transform, new Vector3(0, 0, 50)).transform);
            Kit.Set(x, "uCamera", ui);
            Kit.Set(x, "myUIPoint", myUI);
            Kit.Set(x, "layerList", (LayerMask)(-1));
        });

        var tk = Kit.Add<TkswzSceneCtrl>(Kit.Obj("TkswzSceneCtrl"), t =>
        {
            t.scene_type = sceneType;
            var born = new Transform[5];
            for (int i = 0; i < 5; i++) born[i] = Kit.Obj("bronpos" + i, null, new Vector3(-20 + 10 * i, 0, 40 + 5 * i)).transform;
            Kit.Set(t, "bronpos", born);
            Kit.Set(t, "skyboxMaterials", Kit.Assets<Material>("sky", 3));
            Kit.Set(t, "skyboxTextures", Kit.Assets<Texture2D>("skyTex", 3));
            Kit.Set(t, "nguiCamer", ui);
        });
        return (tk, p, myUI);
    }

    // a monster or fish: the "npc"-tagged root holds the collider and NpcCtrl, with a HUDHelper above it
    static void NpcPrefab(GameType game, string name, int hp, int damage, float speed)
    {
        Kit.Prefab(game, PrefabType.RolePrefab, name, go =>
        {
            go.tag = "npc";
            Kit.Box(go, new Vector3(8, 8, 8));
            Kit.Obj("HUDHelper", go.transform, new Vector3(0, 5, 0));
            Kit.Add<NpcCtrl>(go, n => { Kit.Set(n, "maxHP", hp); n.damage = damage; n.speed = speed; });
        });
    }

    // a frame animation on a RawImage (two blank frames)
    static RawImageAnimation Frames(string name, Transform parent, bool loop)
    {
        var go = Kit.Obj(name, parent);
        Kit.Add<RectTransform>(go);
        Kit.Add<RawImage>(go, r => r.enabled = false);
        return Kit.Add<RawImageAnimation>(go, a => { Kit.Set(a, "textures", Kit.Assets<Texture2D>(name)); Kit.Set(a, "isLoop", loop); });
    }
}
