using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests: a fresh engine with the host's scenes and a quiet app stand-in; frames at a fixed dt.
public abstract class GameTest : IDisposable
{
    protected const float Dt = 1f / 30f;
    protected App App = new App(GameType.None) { Quiet = true };
    protected readonly List<string> Calls = new List<string>();   // the app methods the game called

    protected GameTest()
    {
        Engine.Reset();
        Scenes.RegisterAll();
        Engine.AppHandler = (method, args) => { Calls.Add(method); return App.Call(method, args); };
    }

    public virtual void Dispose()
    {
        Engine.Reset();
    }

    // the "init" scene's GlobalInit (kept across loads), then `scene` loaded and one frame of it (Start, Update)
    protected void Load(string scene)
    {
        if (scene != "init") new GameObject("GlobalInit").AddComponent<GlobalInit>();
        SceneManager.LoadScene(scene);
        Engine.Step(Dt);
    }

    protected void Run(float seconds)
    {
        Engine.Run(seconds, Dt);
    }

    // a screen line shown / how often a clip has played
    protected static bool Has(string line) => Engine.Lines.Contains(line);
    protected static int Count(string clip) => Engine.Sounds.Count(s => s == clip);

    protected void Gun(string data)
    {
        Engine.SendMessage("ReciveBluetooth", "eee", data);
        Engine.Step(Dt);
    }

    // the player turns the phone, as the host's line "turn <yaw>,<pitch>" (the gyro camera follows in the next frame)
    protected void Turn(float yaw, float pitch)
    {
        Program.Handle(FormattableString.Invariant($"turn {yaw},{pitch}"), App);
        Engine.Step(Dt);
    }

    // turns the phone so that the camera (level at the start) looks at `target`
    protected void Aim(Vector3 target)
    {
        Vector3 d = target - Camera.main.transform.position;
        Turn((float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, (float)Math.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg);
    }

    // plays the guide through: waits (up to 6 s) for the game to start it, then sends each remaining step's gun data
    // until the guide has called its onComplete
    protected void SkipGuide()
    {
        var guide = MS_GuideCtrl.Instance;
        if (guide == null) return;
        T Get<T>(string field) => (T)typeof(MS_GuideCtrl).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(guide);
        for (int i = 0; i < 180 && Get<Action>("m_OnComplete") == null && Get<int>("m_StepIndex") == 0; i++) Engine.Step(Dt);
        for (int i = 0; i < 100 && Get<Action>("m_OnComplete") != null; i++)
        {
            if (Get<bool>("m_IsListening")) Gun(Get<List<GuideItem>>("m_GuideItems")[Get<int>("m_StepIndex")].NeedData);
            else Engine.Step(Dt);
        }
    }
}
