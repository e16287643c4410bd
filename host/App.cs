using System;
using System.IO;
using UnityEngine;

// Stand-in for the Android app that embeds the Unity player: it receives the game's
// AndroidJavaObject("currentActivity").Call(...) and answers through UnitySendMessage.
public class App
{
    public bool Exited;                 // exitUnity was called: the program ends
    public bool Quiet;                  // tests: no console lines
    public string DataPath = Path.Combine(Path.GetTempPath(), "arguns") + Path.DirectorySeparatorChar;
    readonly GameType game;
    readonly string gun;
    string enterOrExit = "0";           // "0" enter, the value of unitySetEnterOrExit once the game leaves

    public App(GameType game, string gun = "1")
    {
        this.game = game;
        this.gun = gun;
    }

    public object Call(string method, object[] args)
    {
        Print(method + "(" + string.Join(", ", args ?? new object[0]) + ")");
        switch (method)
        {
            case "unityGetEnterOrExit":
                Engine.SendMessage("LoadGameManager", "SendEnterOrExit", enterOrExit + "," + gun);
                break;
            case "unitySetEnterOrExit":
                enterOrExit = (string)args[0];
                break;
            case "UnitySceneReady":
                if (game != GameType.None) Engine.SendMessage("LoadGameManager", "EnterGame", ((int)game).ToString());
                break;
            case "unityGetPath":
                Directory.CreateDirectory(DataPath);
                return DataPath;
            case "Move":
                Print("hit feedback: the screen shakes (" + args[0] + ")");
                break;
            case "exitUnity":
                Exited = true;
                break;
        }
        return null;
    }

    void Print(string line)
    {
        if (!Quiet) Console.WriteLine("[app] " + line);
    }
}
