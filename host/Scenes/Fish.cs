using UnityEngine;
using UnityEngine.UI;

// Fish (鱼): the Space scene (TkScene) with fish, the white bullet and net ("wang"), the big-move effect on the camera,
// and the uGUI layer (UGUICamera, UITipView) where the gold coins fly to the score.
public static partial class Scenes
{
    static void Fish()
    {
        var (_, p, _) = TkScene(ReciveBluetooth.GAMETYPE.鱼, Scene_TYPE.fish);
        for (int i = 1; i <= 9; i++) NpcPrefab(GameType.Fish, "fish" + i, 20 + 20 * i, 0, 6);
        foreach (var n in new[] { "whiteBullet", "wang" }) Kit.Prefab(GameType.Fish, PrefabType.ItemPrefab, n, go => Kit.Add<MsDestoryObject>(go));
        Kit.Prefab(GameType.Fish, PrefabType.UIPrefab_UIOther, "ImgGoldTip", go => { Kit.Add<RectTransform>(go); Kit.Add<UIGoldTipView>(go); });
        Kit.Prefab(GameType.Fish, PrefabType.UIPrefab_UIOther, "TxtScoreTip", go =>
        {
            Kit.Add<Text>(go, t => t.fontSize = 30);
            Kit.Add<CanvasGroup>(go);
            Kit.Add<UITextTipView>(go, v => { v.duration = 0.5f; v.toFontSize = 50; });
        });
        Kit.Add<ParticleSystem>(Kit.Obj("effect_bigmove", p.transform));

        // a pixel-sized canvas (1 unit = 1 px) in front of its own camera; the coins fly to the score at the top left
        Kit.Add<UGUICamera>(Kit.UICamera(new Vector3(0, 2000, -100), null, 360, "UGUICamera").gameObject);
        var tip = Kit.Obj("UITipView", null, new Vector3(0, 2000, 0));
        Kit.Add<RectTransform>(tip);
        Kit.Add<UITipView>(tip, v => Kit.Set(v, "goldTarget", Kit.Obj("goldTarget", tip.transform, new Vector3(-560, 320, 0)).transform));
    }
}
