using UnityEngine;
using UnityEngine.UI;

// Fruit (水果作战): a screen-space canvas in pixels (origin at the screen centre). EndlessFruitCreat at the top (y 300)
// drops "Fruit" prefabs (100x100 FruitImage boxes) toward "Line" at the bottom (y -300, EndlessAnim), which ends the round.
// The crosshair is ReciveBluetooth's joystick point: obj1 moves within +-1.5 under "Aim" (scale 200), so the joystick
// puts the crosshair anywhere within +-300 px, the width fruit spawn in.
public static partial class Scenes
{
    static void Fruit()
    {
        Kit.Prefab(GameType.Fruit, PrefabType.ItemPrefab, "Fruit", f =>
        {
            f.tag = "FruitImage";
            Kit.Add<BoxCollider2D>(f, b => b.size = new Vector2(100, 100));
        });

        var canvas = Kit.Obj("Canvas").transform;
        var bg = Kit.Obj("BG", canvas);
        bg.SetActive(false);
        var aim = Kit.Obj("Aim", canvas, new Vector3(0, 0, -2200)).transform;
        aim.localScale = new Vector3(200, 200, 200);
        var rb = Kit.Add<ReciveBluetooth>(Kit.Obj("ReciveBluetooth"), r => r.gameType = ReciveBluetooth.GAMETYPE.水果作战);
        rb.obj = Kit.Obj("Crosshair", canvas).transform;
        rb.obj1 = Kit.Obj("CrosshairPoint", aim, new Vector3(0, 0, 11)).transform;
        Kit.Add<EndlessUi>(Kit.Obj("EndlessUi", canvas), u =>
        {
            u.BG = bg;
            u.TimeText = Kit.Add<Text>(Kit.Obj("TimeText", canvas));
            u.IntegralText = Kit.Add<Text>(Kit.Obj("IntegralText", canvas));
            u.Crosshair = rb.obj;
        });
        Kit.Add<EndlessFruitChang>(Kit.Obj("EndlessFruitChang", canvas), c =>
        {
            c.btn1 = Kit.Add<Button>(Kit.Obj("btn1", canvas));
            c.btn2 = Kit.Add<Button>(Kit.Obj("btn2", canvas));
            c.btn3 = Kit.Add<Button>(Kit.Obj("btn3", canvas));
            c.btn1.onClick.AddListener(c.Dongjie);   // the freeze skill
        });
        Kit.Add<EndlessFruitCreat>(Kit.Obj("EndlessFruitCreat", canvas, new Vector3(0, 300, 0)));

        var line = Kit.Obj("Line", canvas, new Vector3(0, -300, 0));
        Kit.Add<BoxCollider2D>(line, b => b.size = new Vector2(1280, 20));
        Kit.Add<EndlessAnim>(line);
        var over = Kit.Obj("GameOver", canvas);
        Kit.Add<Animator>(over, a => { a.AddState("Idle", float.PositiveInfinity); a.AddState("Integral", 1, null, "Integral", true); });
        Kit.Add<Text>(Kit.Obj("OverText", over.transform));
        Kit.Add<Text>(Kit.Obj("IntegralTxt", over.transform));

        var ice = Kit.Obj("Dongjie", canvas);
        Kit.Add<RawImage>(ice, r => r.color = new Color(1, 1, 1, 0));
        Kit.Add<EndlessDongjie>(ice);
    }
}
