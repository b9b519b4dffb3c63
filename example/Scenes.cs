// The host's part of the engine: each scene's objects, components and inspector values, as the
// engine would load them from the scene files, built in code and registered by scene name.
using System;
using EngineHost;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public const string First = "MainMenu";

    public static void RegisterAll()
    {
        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("SelectMode", SelectMode);
    }

    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject go, Action<T> inspector = null) where T : Component
    {
        T c = go.AddComponent<T>();
        inspector?.Invoke(c);
        return c;
    }

    static Sprite Art(string name) { return new Sprite { name = name }; }

    static Sprite[] Arts(string prefix, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = Art(prefix + (i + 1));
        return sprites;
    }

    static GameObject Button(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        Add<Image>(go);
        Add<Button>(go);
        return go;
    }

    static T Labelled<T>(string name, GameObject parent) where T : Graphic
    {
        return Add<T>(Obj(name, parent));
    }

    /// <summary>The first scene: the services that live from the start and the main menu.</summary>
    public static void MainMenu()
    {
        Add<GameInfo>(Obj("GameInfo"));
        Add<AudioController>(Obj("AudioController"), a =>
        {
            a.ButtonSound = new AudioClip { name = "button" };
            a.CheckboxSound = new AudioClip { name = "checkbox" };
            a.DiceRollSound = new AudioClip { name = "diceroll" };
            a.MyTurnSound = new AudioClip { name = "myturn" };
            a.OppTurnSound = new AudioClip { name = "oppturn" };
            a.MatchSound = new AudioClip { name = "match" };
            a.MoveSound = new AudioClip { name = "move" };
            a.PingSound = new AudioClip { name = "ping" };
            a.Music = new AudioClip { name = "music" };
        });
        GameObject ads = Obj("AdsSettings");
        Add<AdsSettings>(ads);
        Add<MyChartboost>(ads);
        Add<UnityAds>(Obj("UnityAds"));
        Add<OpenIABTest>(Obj("OpenIABTest"));
        GameObject pun = Obj("PUNMenu");
        Add<PhotonView>(pun, v => v.viewID = 1);
        Add<PUNMenu>(pun);
        Add<SupportLogger>(Obj("SupportLogger"));
        Add<QuitOnEscapeOrBack>(Obj("QuitOnEscapeOrBack"));

        GameObject canvas = Obj("Canvas");
        GameObject main = Obj("MainPanel", canvas, false);
        Add<UIMenuManager>(main);
        Button("Free", main);
        Add<UIButtonCS>(Button("Settings", main), b => b.sceneName = "Settings");
        Add<UIButtonCS>(Button("Profile", main), b => b.sceneName = "Profile");
        Add<UIButtonCS>(Button("Coins", main), b => b.sceneName = "PurchaseCoins");
        Add<UIButtonCS>(Button("Diamonds", main), b => b.sceneName = "PurchaseDiamonds");
        Add<UIButtonCS>(Button("DiceStore", main));
        Add<UIButtonCS>(Button("RateUs", main));
        Add<UIButtonCS>(Button("Video", main));
        Add<connectinglobby>(Obj("ConnectingPanel", canvas), c => c.MainPanel = main);
    }

    /// <summary>The mode select: each SelectModeCS button picks its mode by its object's name.</summary>
    public static void SelectMode()
    {
        GameObject canvas = Obj("Canvas");
        foreach (string mode in new[] { "1on1", "4players", "offline", "friendmode" })
            Add<SelectModeCS>(Button(mode, canvas));
        Add<UIButtonCS>(Button("Settings", canvas), b => b.sceneName = "Settings");
        Add<UIButtonCS>(Button("Profile", canvas), b => b.sceneName = "Profile");
        Add<UIButtonCS>(Button("Coins", canvas), b => b.sceneName = "PurchaseCoins");
        Add<UIButtonCS>(Button("DiceStore", canvas));
    }
}
