using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// NumberGame (数字游戏): EquationNum shows a sum within 0-9; the gun shoots through the screen centre at the numbers 0-9
// (two rows of five, 10 ahead of the camera, the centre one at (0,0,10)). The camera's Player-tagged aim collider (on
// "Ignore Raycast", so the shot passes it) runs along the line of sight to the numbers. The "Next" state of NextEquation
// plays the transition: TweenAudio, then RunToNextEquation.RandomEquation.
public static partial class Scenes
{
    static void NumberGame()
    {
        var cam = Kit.MainCamera(Vector3.zero);
        Kit.Add<GyroController>(cam.gameObject);
        Kit.Box(Kit.Obj("Aim", cam.transform, null, "Player", "Ignore Raycast"), new Vector3(0.2f, 0.2f, 4), true, new Vector3(0, 0, 9));

        var canvas = Kit.Obj("Canvas");
        var panel = Kit.Obj("Panel", canvas.transform);
        Kit.Add<Text>(Kit.Obj("Equation", panel.transform));
        foreach (var n in new[] { "NumOfCorrectAnswers", "NumOfErrorAnswers" })
        {
            var go = Kit.Obj(n, panel.transform);
            Kit.Add<Text>(go);
            Kit.Add<DOTweenAnimation>(go, d => { d.animationType = DOTweenAnimationType.PunchScale; d.endValueV3 = new Vector3(0.5f, 0.5f, 0.5f); d.duration = 0.5f; d.autoPlay = false; });
            Kit.Add<DOTweenAnimation>(go, d => { d.animationType = DOTweenAnimationType.Fade; d.endValueFloat = 0; d.isFrom = true; d.duration = 0.5f; d.autoPlay = false; });
        }
        var next = Kit.Obj("NextEquation", panel.transform);
        Kit.Add<Text>(next);
        var anim = Kit.Add<Animator>(next);
        anim.AddState("Idle", float.PositiveInfinity);
        anim.AddState("Next", 2, "Next").Event(1, "TweenAudio").Event(1.5f, "RandomEquation");
        Kit.Add<RunToNextEquation>(next);

        var total = Kit.Obj("TotalAnswersImage", canvas.transform);
        var totalAnim = Kit.Add<Animator>(total);
        totalAnim.AddState("Idle", float.PositiveInfinity);
        totalAnim.AddState("GameOver", 2, "GameOver");
        Kit.Add<Text>(Kit.Obj("TotalAnswers", total.transform));

        var eqGo = Kit.Obj("EquationNum");
        var eq = Kit.Add<EquationNum>(eqGo, e =>
        {
            e._audio = Kit.Add<AudioSource>(eqGo);
            e._audioclip = Kit.Assets<AudioClip>("number", 5);
            e.NextEquationAnim = anim;
            e.Panel = panel;
            e.StarPS = Engine.Prefab("StarPS", go => Kit.Add<ParticleSystem>(go));
            e.FragmentPre = Engine.Prefab("FragmentPre", go => { });
            e.NumObjList = new Transform[10];
        });
        for (int i = 0; i < 10; i++)
        {
            var num = Kit.Obj(i.ToString(), null, new Vector3(-6 + 3 * (i % 5), i < 5 ? 0 : 3, 10), "Number");
            num.transform.localScale = new Vector3(105, 105, 105);
            Kit.Box(num, new Vector3(0.02f, 0.02f, 0.02f));
            for (int m = 0; m < 2; m++) Kit.Add<MeshRenderer>(Kit.Obj("Mesh" + m, num.transform));
            Kit.Add<NumberLook>(num, l => { l.cam = cam.transform; l.Aim = Kit.Add<Image>(Kit.Obj("Aim" + i, canvas.transform)); });
            eq.NumObjList[i] = num.transform;
        }
        foreach (var n in new[] { "RePlayGame", "QuitGame" })
            Kit.Add<Button>(Kit.Obj(n, total.transform)).onClick.AddListener(n == "QuitGame" ? eq.QuitGame : eq.RePlayGame);

        var ui = Kit.Add<NumberGameSceneUI>(Kit.Obj("NumberGameSceneUI", canvas.transform));
        var pause = Kit.Obj("PanelPause", ui.transform);
        Kit.Set(ui, "m_PanelPause", pause);
        Kit.Set(ui, "m_BtnPause", Kit.Add<Button>(Kit.Obj("BtnPause", ui.transform)));
        foreach (var n in new[] { "Resume", "Exit", "Close" })
            Kit.Set(ui, "m_Btn" + n, Kit.Add<Button>(Kit.Obj("Btn" + n, pause.transform)));

        Kit.Add<ReciveBluetooth>(Kit.Obj("ReciveBluetooth"), r => r.gameType = ReciveBluetooth.GAMETYPE.数字游戏);
    }
}
