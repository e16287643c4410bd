using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.ImageEffects;

// OldFactory (海报, the poster game): HbController, the door "JXM" with its "men_collider", the map "pingminjiao" that
// carries the stage spawn points (POS, POS1, POS2) and is moved to the POS3 targets, monster1..3 (HbMonsterController).
// The main camera stands at (0,1,0) looking along +z; the crosshair (myUIPoint at the UI camera's centre) aims straight ahead.
public static partial class Scenes
{
    static void OldFactory()
    {
        Kit.Common(ReciveBluetooth.GAMETYPE.海报);
        Kit.Effects(GameType.OldFactory, "green_blood", "AttackGound");
        for (int i = 1; i <= 3; i++) Kit.Prefab(GameType.OldFactory, PrefabType.RolePrefab, "monster" + i, HbMonster);

        // stage s's points lie 40s further on the map: each move of the map (by 40) brings them 20 and 24 ahead of the camera
        var map = Kit.Obj("pingminjiao");
        string[] tags = { "POS", "POS1", "POS2" };
        for (int s = 0; s < 3; s++)
            foreach (float z in new[] { 20f, 24f }) Kit.Obj(tags[s] + "_" + z, map.transform, new Vector3(0, 0, 40 * s + z), tags[s]);
        Kit.Obj("target3", null, new Vector3(0, 0, -80), "POS3");  // POS3[0]: the map's place in stage 3
        Kit.Obj("target2", null, new Vector3(0, 0, -40), "POS3");  // POS3[1]: in stage 2

        var door = Kit.Obj("JXM", null, new Vector3(0, 0, 10));
        Kit.Add<Animator>(door);
        Kit.Box(Kit.Obj("men_collider", door.transform, null, null, "ABC"), new Vector3(4, 3, 0.5f), false, new Vector3(0, 1.5f, 0));

        var cam = Kit.MainCamera(new Vector3(0, 1, 0));
        Kit.Box(cam.gameObject, new Vector3(2, 2, 2), true);
        Kit.Add<LineRenderer>(cam.gameObject, l => l.enabled = false);
        Kit.Add<CameraMotionBlur>(cam.gameObject, b => b.enabled = false);
        var flash = Kit.GunFire(cam.transform, new Vector3(0.3f, -0.3f, 1));
        var fire = Kit.Obj("fireHitpoint", cam.transform, new Vector3(0, 0, 5));
        Kit.Box(fire, new Vector3(4, 3, 10), true).enabled = false;
        Kit.Add<HBPlayerHitPoint>(fire);
        fire.SetActive(false);

        var ui = Kit.UICamera(new Vector3(0, 0, -100));
        foreach (var n in new[] { "level", "hpDemage", "hpDemage1", "hpDemage2" })
        {
            var go = Kit.Obj(n, ui.transform);
            if (n == "level") Kit.Add<UILabel>(go);
            if (n == "hpDemage1") Kit.Add<UITexture>(go);
            Kit.Add<TweenAlpha>(go, t => { t.from = 1; t.to = 0; t.duration = 2; t.enabled = false; });
        }

        Kit.ZX();

        Kit.Add<HbController>(Kit.Obj("HbController"), h =>
        {
            h.MenMaterial = Engine.Asset<Material>("men");
            h.Scene = map.transform;
            h.fireHitpoint = fire;
            h.uCamera = ui;
            h.myUIPoint = Kit.Obj("zxUI", ui.transform).transform;
            h.layerList = 1 << LayerMask.NameToLayer("ABC");
            h.CrossPoint = Kit.Obj("CrossPoint", cam.transform, new Vector3(0, 0, 20)).transform;
            Kit.Set(h, "m_GunFireFrameAnimation", flash);
            h.breakTexList = Kit.Assets<Texture2D>("break");
        });
    }

    // a monster: shot body (npc, ABC), the attack trigger "hitpoint" (off until OpenAttack; reaches 6 ahead), blood, fire effect
    static void HbMonster(GameObject go)
    {
        go.tag = "npc";
        go.layer = LayerMask.NameToLayer("ABC");
        Kit.Box(go, new Vector3(1, 2, 1), false, new Vector3(0, 1, 0));
        Kit.Add<NavMeshAgent>(go, a => a.speed = 2);
        var hit = Kit.Obj("hitpoint", go.transform);
        Kit.Box(hit, new Vector3(2, 2, 6), true, new Vector3(0, 1, 3)).enabled = false;
        Kit.Add<HbHitpoint>(hit);
        Kit.Add<ParticleSystem>(Kit.Obj("Blood", go.transform));
        Kit.Obj("HUDHelper", go.transform, new Vector3(0, 2.2f, 0));
        var burn = Kit.Obj("fire", go.transform);
        burn.SetActive(false);
        var anim = Kit.Add<Animator>(go);
        anim.AddState("idle", float.PositiveInfinity);
        foreach (var m in new[] { "crawl", "walk", "shamble", "run" }) anim.AddState(m, 1, null, m, true);
        anim.AddState("attack1", 1, "attack1").Event(0.4f, "OpenAttack").Event(0.7f, "CloseAttack");
        anim.AddState("attack2", 1.2f, "attack2").Event(0.5f, "OpenAttack").Event(0.9f, "CloseAttack");
        anim.AddState("die1", 1.5f, "die1").Event(1.4f, "Death");
        anim.AddState("die2", 2, "die2").Event(1.9f, "Death");
        Kit.Add<HbMonsterController>(go, m => m.hitMonsterFireEffcet = burn);
    }
}
