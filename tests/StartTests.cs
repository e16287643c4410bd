/*
 * Tests the boot path: the init scene asks the app through recorded calls, stores the gun type and
 * moves to loadGame, and with a game named it loads a bundle from the app's data path or logs that
 * the bundle is missing. StartWithGame sets up an App naming NumberGame, with a data folder unique
 * to this instance, registers the game's scene and loads init. Dispose removes that folder. Two
 * more cases load the ARManager scenes and check the load progress bar and the gun upgrade screen.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// the start (init -> loadGame -> the app -> a game; the way back: NumberGameTests) and ARManager's boot screen
public class StartTests : GameTest
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "arguns-test-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

    // from scene 0 with the app naming NumberGame; the game's scene here is the test's own: just the gun's receiver
    void StartWithGame()
    {
        App = new App(GameType.NumberGame, "3") { Quiet = true, DataPath = dir };
        Engine.RegisterScene("NumberGame", () => Kit.Add<ReciveBluetooth>(Kit.Obj("ReciveBluetooth")));
        SceneManager.LoadScene("init");
    }

    public override void Dispose()
    {
        base.Dispose();
        // Removes the folder and anything written into it after the base cleanup.
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    [Fact]
    public void StartUp_AsksTheApp_StoresTheGunType_ReportsReady()
    {
        // GameType.None names no game, so the boot stops at loadGame.
        App = new App(GameType.None, "3") { Quiet = true };
        SceneManager.LoadScene("init");
        Run(2);
        Assert.Equal("loadGame", Engine.ActiveScene);
        // Exactly these two calls, in this order.
        Assert.Equal(new[] { "unityGetEnterOrExit", "UnitySceneReady" }, Calls);
        Assert.Equal("3", PlayerPrefs.GetString("gunType"));
    }

    [Fact]
    public void EnterGame_LoadsTheGameScene_LogsTheMissingBundle()
    {
        StartWithGame();
        Run(2);
        Assert.Equal("NumberGame", Engine.ActiveScene);
        Assert.Equal(GameType.NumberGame, GlobalInit.Instance.CurrGameScene);
        // The bundle is looked for at the data path plus the lower-case name, "/scene/", the name
        // and ".unity3d".
        Assert.Contains("跳转场景不存在=" + dir + "numbergame/scene/numbergame.unity3d", Engine.Lines);
        // Entering a game adds the unityGetPath call to the two boot calls.
        Assert.Equal(new[] { "unityGetEnterOrExit", "UnitySceneReady", "unityGetPath" }, Calls);
    }

    [Fact]
    public void EnterGame_ReadsThePresentBundle_ThenLoads()
    {
        var file = Path.Combine(dir, "numbergame", "scene", "numbergame.unity3d");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, new byte[7]);
        StartWithGame();
        var bundle = typeof(LoadGameManager).GetField("m_Bundle", BindingFlags.Instance | BindingFlags.NonPublic);
        string seen = null;
        // Polls up to 90 frames, keeping the last bundle name seen, since the manager or its field
        // may be gone by the time the scene switches.
        for (int i = 0; i < 90 && Engine.ActiveScene != "NumberGame"; i++)
        {
            Engine.Step(Dt);
            var b = LoadGameManager.lgm ? bundle.GetValue(LoadGameManager.lgm) as AssetBundle : null;
            seen = b ? b.name : seen;
        }
        Assert.Equal("bundle7", seen);
        Assert.Equal("NumberGame", Engine.ActiveScene);
        Assert.DoesNotContain(Engine.Lines, l => l.StartsWith("跳转场景不存在"));
    }

    [Fact]
    public void ARManager_ProgressBarFollowsTheLoadOfTheLauncher()
    {
        Load("ARManager");
        Run(0.5f);
        var bar = Engine.Lines.Where(l => l.StartsWith("[ui] LoadSlider: ")).ToList();
        // At least two progress values within 0.5 s; the message lists them on failure.
        Assert.True(bar.Count >= 2, string.Join(" | ", bar));
        Assert.Equal("loadGame", Engine.ActiveScene);
    }

    [Fact]
    public void ARManager_GunUpgrade_SavesGunId_ShowsIt_ThenLoadsTheLauncher()
    {
        Load("ARManagerUpLevel");
        // Tap reports whether the button was pressed.
        Assert.True(Engine.Tap("UpLevelGun"));
        Run(1);
        Assert.NotNull(GameObject.Find("uplevel_ui1"));
        // The upgrade stores gunID 1 and plays only uplevel0.
        Assert.Equal(1, PlayerPrefs.GetInt("gunID"));
        Assert.Equal(new[] { "uplevel0" }, Engine.Sounds);
        Run(3);
        Assert.Equal("loadGame", Engine.ActiveScene);
    }
}
