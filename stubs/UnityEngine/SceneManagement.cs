// Stand-in for Unity's scene manager: scenes are built at once by the builder the host registered.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get { return name != null && Engine.loadedScenes.Contains(name); } }
        /// <summary>
        /// Compares scenes by name, where Unity compares the scene handle.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) { return a.name == b.name; }
        public static bool operator !=(Scene a, Scene b) { return a.name != b.name; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return (name ?? "").GetHashCode(); }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Engine.LoadScene(sceneName, mode == LoadSceneMode.Additive);
            return new AsyncOperation();
        }
        public static Scene GetSceneByName(string name)
        {
            return Engine.loadedScenes.Contains(name) ? new Scene { name = name } : new Scene();
        }
        public static Scene[] GetAllScenes() { return Engine.loadedScenes.Select(n => new Scene { name = n }).ToArray(); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) throw new System.ArgumentException("SceneManager.SetActiveScene failed; scene is not loaded");
            Engine.activeScene = scene.name;
            return true;
        }
        public static bool UnloadScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Engine.UnloadScene(scene.name);
            return true;
        }
    }
}
