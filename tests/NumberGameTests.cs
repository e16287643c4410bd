using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// the number game (EquationNum, NumberLook, RunToNextEquation, NumberGameSceneUI)
public class NumberGameTests : GameTest
{
    static EquationNum Eq { get { return EquationNum.equationNum; } }
    static Transform Num(int n) { return GameObject.Find(n.ToString()).transform; }
    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    // the answer of the equation shown
    static int Answer()
    {
        string s = Text("Equation");
        int a = s[0] - '0', b = s[2] - '0';
        return s[1] == '+' ? a + b : a - b;
    }

    // the player turns the phone to the number; the aim collider follows the camera
    void Shoot(int n)
    {
        Aim(Num(n).position);
        Gun("a");
    }

    [Fact]
    public void Start_ShowsASumWithin0To9_AndShufflesTheNumbers()
    {
        Load("NumberGame");
        Assert.Matches(@"^\d[+-]\d$", Text("Equation"));
        Assert.InRange(Answer(), 0, 9);
        Assert.Contains("[ui] Equation: " + Text("Equation"), Engine.Lines);
        var grid = Enumerable.Range(0, 10).Select(i => new Vector3(-6 + 3 * (i % 5), i < 5 ? 0 : 3, 10)).ToList();
        var now = Enumerable.Range(0, 10).Select(i => Num(i).position).ToList();
        Assert.All(now, p => Assert.Contains(p, grid));
        Assert.Equal(10, now.Distinct().Count());
        Assert.NotEqual(grid, now);
    }

    [Fact]
    public void TurnedToTheRightAnswer_HidesTheNumber_CountsIt_ThenTheNextAnimationSetsANewEquation()
    {
        Load("NumberGame");
        int answer = Answer();
        var counter = GameObject.Find("NumOfCorrectAnswers");
        Shoot(answer);
        Assert.All(Num(answer).GetComponentsInChildren<MeshRenderer>(), r => Assert.False(r.enabled));
        Assert.NotNull(GameObject.Find("StarPS(Clone)"));
        Assert.NotNull(GameObject.Find("FragmentPre(Clone)"));
        Assert.Contains("[ui] NumOfCorrectAnswers: 1", Engine.Lines);
        Assert.Contains("[ui] NextEquation: 恭喜你答对了!", Engine.Lines);
        Assert.Equal(new[] { "number4", "number1" }, Engine.Sounds);
        Run(0.1f);
        Assert.NotEqual(Vector3.one, counter.transform.localScale);
        Assert.True(counter.GetComponent<Text>().color.a < 1);

        Gun("a");   // shooting waits for the Next animation
        Assert.Equal(2, Engine.Sounds.Count);
        int equations = Engine.Lines.Count(l => l.StartsWith("[ui] Equation: "));
        var before = Enumerable.Range(0, 10).Select(i => Num(i).position).ToList();
        Run(2);
        Assert.All(Num(answer).GetComponentsInChildren<MeshRenderer>(), r => Assert.True(r.enabled));
        Assert.Equal("number3", Engine.Sounds.Last());
        Assert.True(Eq.IsShoot);
        Assert.Equal(equations + 1, Engine.Lines.Count(l => l.StartsWith("[ui] Equation: ")));
        Assert.NotEqual(before, Enumerable.Range(0, 10).Select(i => Num(i).position).ToList());
        Assert.Equal(Vector3.one, counter.transform.localScale);
        Assert.Null(GameObject.Find("StarPS(Clone)"));
    }

    [Fact]
    public void ShotAtNoNumber_CountsNothing_WrongAnswer_ShakesTheNumber_CountsIt_ShowsTheAnswer_ThenTheNextEquation()
    {
        Load("NumberGame");
        Aim(new Vector3(0, 20, 10));
        Gun("a");
        Assert.Equal(new[] { "number4" }, Engine.Sounds);
        Assert.True(Eq.IsShoot);
        Assert.Equal("", Text("NumOfCorrectAnswers") + Text("NumOfErrorAnswers") + Text("NextEquation"));

        int answer = Answer(), wrong = (answer + 1) % 10;
        var place = Num(wrong).position;
        Shoot(wrong);
        Assert.Contains("[ui] NumOfErrorAnswers: 1", Engine.Lines);
        Assert.Contains("[ui] NextEquation: 很遗憾! 正确答案是: " + answer, Engine.Lines);
        Assert.Contains("Move", Calls);
        Assert.Equal(new[] { "number4", "number4", "number0" }, Engine.Sounds);
        Run(0.3f);
        Assert.NotEqual(place, Num(wrong).position);
        Run(0.6f);
        Assert.Equal(place, Num(wrong).position);
        Assert.False(Eq.IsShoot);
        Run(1.2f);
        Assert.True(Eq.IsShoot);
        Assert.DoesNotContain("number3", Engine.Sounds);   // the correct-answer sound only follows a right answer
    }

    [Fact]
    public void TenAnswers_ShowTheTotal_PlayGameOver_HideThePanel_AndStopShooting()
    {
        Load("NumberGame");
        for (int i = 0; i < 9; i++)
        {
            Shoot(i < 6 ? Answer() : (Answer() + 1) % 10);
            Run(2);
        }
        Shoot(Answer());
        Assert.True(GameObject.Find("TotalAnswersImage").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GameOver"));
        Assert.Contains("[ui] TotalAnswers: 70", Engine.Lines);
        Assert.Contains("游戏结束", Engine.Lines);
        Assert.True(Eq.GameOver);
        Assert.False(Eq.Panel.activeSelf);
        Assert.Equal("number2", Engine.Sounds.Last());
        int sounds = Engine.Sounds.Count;
        Run(2);
        Shoot(0);
        Assert.Equal(sounds, Engine.Sounds.Count);
    }

    [Fact]
    public void Aim_GrowsTheTouchedNumber_AndRedsItsAim_UntilItLeaves()
    {
        Load("NumberGame");
        int first = Enumerable.Range(0, 10).First(i => Num(i).position == new Vector3(0, 0, 10));
        int other = (first + 1) % 10;
        Image Mark(int n) { return Num(n).GetComponent<NumberLook>().Aim; }
        Assert.Equal(new Vector3(140, 140, 140), Num(first).localScale);
        Assert.Equal(new Color(1, 0, 0), Mark(first).color);
        Aim(Num(other).position);
        Engine.Step(Dt);    // the camera turned in the last Update: the triggers see it now
        Assert.Equal(new Vector3(105, 105, 105), Num(first).localScale);
        Assert.Equal(new Color(1, 1, 1), Mark(first).color);
        Assert.Equal(new Vector3(140, 140, 140), Num(other).localScale);
        Assert.Equal(new Color(1, 0, 0), Mark(other).color);
    }

    [Fact]
    public void Pause_StopsTime_ResumeAndCloseGoOn_ExitSavesAndLeaves()
    {
        Load("NumberGame");
        Assert.Null(GameObject.Find("PanelPause"));
        Assert.True(Engine.Tap("BtnPause"));
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("PanelPause"));
        Assert.True(Engine.Tap("BtnResume"));
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("PanelPause"));
        Engine.Tap("BtnPause");
        Assert.True(Engine.Tap("BtnClose"));
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("PanelPause"));
        Engine.Tap("BtnPause");
        Assert.True(Engine.Tap("BtnExit"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { "unitySetEnterOrExit" }, Calls);
        Engine.Step(Dt);
        Assert.Equal("loadGame", Engine.ActiveScene);
    }

    // from the start, as the app enters the game: replay re-enters it, quit saves and the launcher exits
    [Fact]
    public void Replay_ReentersTheGame_Quit_SavesAndTheLauncherExits()
    {
        App = new App(GameType.NumberGame) { Quiet = true };
        SceneManager.LoadScene("init");
        Run(2);
        Assert.Equal("NumberGame", Engine.ActiveScene);
        Calls.Clear();
        Assert.True(Engine.Tap("RePlayGame"));
        Run(1);
        Assert.Equal("NumberGame", Engine.ActiveScene);
        Assert.Equal(new[] { "unityGetPath" }, Calls);
        Assert.True(Engine.Tap("QuitGame"));
        Run(2);
        Assert.Equal("loadGame", Engine.ActiveScene);
        Assert.Equal(new[] { "unityGetPath", "unitySetEnterOrExit", "unityGetEnterOrExit", "exitUnity" }, Calls);
        Assert.True(App.Exited);
    }
}
