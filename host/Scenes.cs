using System;
using System.Reflection;
using UnityEngine;

// The scenes of the build, written as code: what each Unity scene held (objects, components, serialized fields).
// Build index = registration order: init 0, loadGame 1, then each game whose builder exists (host/Scenes/<GameType>.cs), the ARManager boot screens.
public static partial class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene("init", InitScene);
        Engine.RegisterScene("loadGame", LoadGameScene);
        for (var g = GameType.Space; g <= GameType.NumberGame; g++)
        {
            var m = typeof(Scenes).GetMethod(g.ToString(), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null) Engine.RegisterScene(g.ToString(), m.CreateDelegate<Action>());
        }
        Engine.RegisterScene("ARManager", () => ARManagerScene(0));
        Engine.RegisterScene("ARManagerUpLevel", () => ARManagerScene(1));
    }

    // scene 0: the persistent GlobalInit (it keeps its own object across loads) and InitSceneCtrl, which loads "loadGame"
    static void InitScene()
    {
        Kit.Add<GlobalInit>(Kit.Obj("GlobalInit"));
        Kit.Add<InitSceneCtrl>(Kit.Obj("InitSceneCtrl"));
    }

    // scene 1: the launcher; the app's UnitySendMessage targets the object "LoadGameManager"
    static void LoadGameScene()
    {
        var go = Kit.Obj("LoadGameManager");
        Kit.Add<LoadGameManager>(go, m => m.loadUI = Kit.Obj("loadUI", go.transform));
    }

    // the boot screen: typeID 0 shows the loading bar, 1 the gun upgrade (its button "UpLevelGun"); as a build's first
    // scene it holds GlobalInit too
    static void ARManagerScene(int typeID)
    {
        if (!GlobalInit.Instance) Kit.Add<GlobalInit>(Kit.Obj("GlobalInit"));
        var go = Kit.Obj("ARManager");
        Kit.Add<AudioSource>(go);
        var ar = Kit.Add<ARManager>(go, a =>
        {
            a.allAudio = Kit.Assets<AudioClip>("uplevel", 1);
            a.uplevel_ui = Kit.Obj("uplevel_ui", go.transform);
            a.uplevel_ui1 = Kit.Obj("uplevel_ui1", go.transform);
            a.loadUI = Kit.Obj("loadUI", go.transform);
            a.us = Kit.Add<UISlider>(Kit.Obj("LoadSlider", a.loadUI.transform));
            a.typeID = typeID;
        });
        ar.uplevel_ui.SetActive(false);
        ar.uplevel_ui1.SetActive(false);
        ar.loadUI.SetActive(false);
        var button = Kit.Add<UnityEngine.UI.Button>(Kit.Obj("UpLevelGun", ar.uplevel_ui.transform));
        button.onClick.AddListener(() => ar.UpLevelGun(0));
    }
}
