// Starts the game as the engine's player would: registers the scenes, loads the first one, runs
// frames and plays through the jobs a person would, printing what happens.
using System;
using System.Linq;
using EngineHost;
using UnityEngine;

public static class Program
{
    static void Say(string line) { Console.WriteLine(">> " + line); }

    public static void Main(string[] args)
    {
        Host.Reset();
        Scenes.RegisterAll();
        Host.LoadScene(Scenes.First);
        Host.Step(10);
        Say("loaded " + string.Join(", ", Host.LoadedScenes) + "; main panel shown: " + Host.Find("MainPanel").activeSelf);

        Host.FindObject<UIMenuManager>().OnClickFreeButton();
        Host.Step(2);
        Say("Free pressed: loaded " + Host.ActiveScene + " with modes "
            + string.Join(", ", new[] { "1on1", "4players", "offline", "friendmode" }.Where(n => Host.Find(n)?.GetComponent<SelectModeCS>() != null)));
    }
}
