// The host program's side of the engine stand-in: what the engine's player and a person at the
// device would do (load scenes, run frames, tap, press keys, click IMGUI buttons).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EngineHost
{
    public static class Host
    {
        static Host() { Engine.BeforeFrame += LoopbackServer.Deliver; }

        /// <summary>Destroys every object and forgets scenes, stored prefs, time and what was recorded.</summary>
        public static void Reset()
        {
            Engine.Reset();
            PlayerPrefs.DeleteAll();
            Application.quit = false;
            Application.openedUrls.Clear();
            GUI.clicked = null;
            GUI.drawn.Clear();
            GUI.skin = null;
            UnityEngine.Advertisements.Advertisement.resultForTests = UnityEngine.Advertisements.ShowResult.Finished;
            UnityEngine.Advertisements.Advertisement.shown = 0;
            LoopbackServer.Reset();
            OnePF.OpenIAB.Reset();
            GoogleMobileAds.Api.AdMob.Reset();
            ChartboostSDK.Chartboost.Reset();
            IAS_Manager.Instance.requests.Clear();
        }

        public static void RegisterScene(string name, Action build) { Engine.builders[name] = build; }
        public static void LoadScene(string name) { Engine.LoadScene(name, false); }
        public static bool IsLoaded(string name) { return Engine.loadedScenes.Contains(name); }
        public static IReadOnlyList<string> LoadedScenes { get { return Engine.loadedScenes.ToList(); } }
        public static string ActiveScene { get { return Engine.activeScene; } }

        public static void Step(int frames = 1, float dt = 0.02f)
        {
            for (int i = 0; i < frames; i++) Engine.Step(dt);
        }
        public static void RunSeconds(float seconds, float dt = 0.02f)
        {
            float end = Engine.time + seconds - 1e-4f;
            while (Engine.time < end) Engine.Step(dt);
        }
        public static float Time { get { return Engine.time; } }

        /// <summary>A click on the object's collider: the engine calls OnMouseDown on its behaviours.</summary>
        public static void Tap(GameObject go)
        {
            foreach (MonoBehaviour mb in Engine.Behaviours(go))
                if (mb.isActiveAndEnabled) Engine.Send(mb, "OnMouseDown");
        }
        public static void PressKey(KeyCode key) { Input.pressed.Add(key); }
        public static void ClickGuiButton(string label) { GUI.clicked = label; }
        public static IReadOnlyList<string> GuiDrawn { get { return GUI.drawn; } }

        /// <summary>Whether Debug.Log reaches the console (errors and exceptions always do).</summary>
        public static bool GameLog { get { return !Debug.quiet; } set { Debug.quiet = !value; } }

        public static bool QuitRequested { get { return Application.quit; } }
        public static IReadOnlyList<string> OpenedUrls { get { return Application.openedUrls; } }
        public static IReadOnlyList<Exception> Errors { get { return Engine.errors; } }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name);
        }
        public static T FindObject<T>() where T : Component
        {
            return FindObjects<T>().FirstOrDefault();
        }
        public static T[] FindObjects<T>() where T : Component
        {
            return Engine.objects.Where(o => !o.destroyed).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
        }
    }
}
