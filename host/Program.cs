using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: Unity's player loop on the stand-in engine, the phone's screen (console) and touch/gun/pose input (standard input).
// dotnet run --project host -- [<game>] [--scene <first scene>] [--gun <gun type>]
public static class Program
{
    static readonly ConcurrentQueue<string> input = new ConcurrentQueue<string>();
    static volatile bool inputEnded;

    public static int Main(string[] args)
    {
        string game = null, scene = "init", gun = "1";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
            else if (args[i] == "--gun" && i + 1 < args.Length) gun = args[++i];
            else game = args[i];
        }
        GameType gameType = GameType.None;
        if (game != null && (!Enum.TryParse(game, true, out gameType) || gameType == GameType.None || !Enum.IsDefined(gameType)))
        {
            Console.Error.WriteLine("unknown game '" + game + "'; one of: " + string.Join(", ", Enum.GetNames<GameType>()[1..]) + " or 1..12");
            return 2;
        }

        Scenes.RegisterAll();
        var app = new App(gameType, gun);
        Engine.AppHandler = app.Call;
        Engine.Output += Console.WriteLine;

        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) input.Enqueue(line);
            inputEnded = true;
        }) { IsBackground = true }.Start();

        SceneManager.LoadScene(scene);
        var clock = Stopwatch.StartNew();
        double next = 0;
        while (!app.Exited)
        {
            bool ending = inputEnded; // lines read before the end are still handled in this frame
            while (!app.Exited && input.TryDequeue(out var line)) Handle(line.Trim(), app);
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            Engine.Step(dt);
            if (ending) break;
            next += dt;
            int wait = (int)((next - clock.Elapsed.TotalSeconds) * 1000);
            if (wait > 0) Thread.Sleep(wait);
        }
        return 0;
    }

    public static void Handle(string line, App app)
    {
        if (line.Length == 0) return;
        if (line == "quit") app.Exited = true;
        else if (line.StartsWith("turn "))
        {
            var pose = line.Substring(5).Split(',');
            if (pose.Length == 2 && float.TryParse(pose[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float yaw)
                && float.TryParse(pose[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float pitch))
            {
                // the phone's attitude as its gyroscope reports it (right-handed): yaw right, pitch up from the start pose
                Quaternion q = Quaternion.Euler(-pitch, yaw, 0);
                Engine.GyroAttitude = new Quaternion(q.x, q.y, -q.z, -q.w);
            }
            else Console.WriteLine("[host] turn takes <yaw>,<pitch> in degrees, e.g. 'turn 30,0'");
        }
        else if (line.StartsWith("tap "))
        {
            if (!Engine.Tap(line.Substring(4).Trim())) Console.WriteLine("[host] nothing to tap named '" + line.Substring(4).Trim() + "'");
        }
        else if (!Engine.SendMessage("ReciveBluetooth", "eee", line))
            Console.WriteLine("[host] no ReciveBluetooth in scene " + Engine.ActiveScene + ": '" + line + "' dropped");
    }
}
