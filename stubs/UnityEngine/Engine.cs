// Stand-in for the Unity engine's player loop: life cycle messages by reflection, coroutines on
// simulated time, scenes built by host-registered builders, and end-of-frame destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<string> loadedScenes = new List<string>();
        internal static readonly List<Exception> errors = new List<Exception>();
        internal static string activeScene = "", buildingScene;
        internal static event Action BeforeFrame;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;
        internal static float time, deltaTime = 0.02f, levelLoadTime;

        internal static string SceneForNewObjects { get { return buildingScene ?? activeScene; } }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear(); builders.Clear(); loadedScenes.Clear(); errors.Clear();
            coroutines.Clear(); toDestroy.Clear(); pendingAwake.Clear();
            activeScene = ""; buildingScene = null; frame = 0; time = levelLoadTime = 0; deltaTime = 0.02f;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message method by name, if the behaviour has one; exceptions are logged, as the engine does.</summary>
        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null || m.GetParameters().Length != args.Length) return null;
            return Invoke(mb, m, args);
        }

        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e)
        {
            errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        /// <summary>The object's live behaviours, as a list that later changes do not disturb.</summary>
        internal static List<MonoBehaviour> Behaviours(GameObject go)
        {
            return go.components.OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList();
        }

        internal static void Added(MonoBehaviour mb)
        {
            if (buildingScene != null) pendingAwake.Add(mb);
            else if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void HierarchyActivated(GameObject go, bool nowActive)
        {
            foreach (MonoBehaviour mb in Behaviours(go))
            {
                if (nowActive)
                {
                    if (buildingScene != null) { if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb); }
                    else if (!mb.awoken) Wake(mb);
                    else if (mb.enabled) Send(mb, "OnEnable");
                }
                else
                {
                    if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                    StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active) HierarchyActivated(child.gameObject, nowActive);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.routines.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner)) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.routines.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (!more)
                {
                    co.routines.Pop();
                    if (co.routines.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                co.fixedStep = false; co.waitingFor = null; co.wakeAt = 0; co.readyFrame = frame + 1;
                if (y is IEnumerator nested) { co.routines.Push(nested); continue; }
                // Any other yielded value, WaitForEndOfFrame included, resumes like null, after
                // Update on the next frame; Unity resumes WaitForEndOfFrame at the end of the same
                // frame, after rendering.
                if (y is WaitForSeconds w) co.wakeAt = time + w.seconds;
                else if (y is WaitForFixedUpdate) co.fixedStep = true;
                else if (y is Coroutine other) co.waitingFor = other;
                return;
            }
        }

        static void ResumeCoroutines(bool fixedStep)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.fixedStep != fixedStep || co.readyFrame > frame || time + 1e-5f < co.wakeAt) continue;
                if (co.waitingFor != null && !co.waitingFor.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> running = new List<MonoBehaviour>();
            foreach (GameObject o in objects)
                if (!o.destroyed && o.activeInHierarchy)
                    foreach (Component c in o.components)
                        if (c is MonoBehaviour b && b.enabled && b.awoken) running.Add(b);
            return running;
        }

        static void Each(List<MonoBehaviour> running, string message)
        {
            foreach (MonoBehaviour mb in running)
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, message);
        }

        internal static void Step(float dt)
        {
            frame++;
            deltaTime = dt;
            time += dt;
            BeforeFrame?.Invoke();
            List<MonoBehaviour> running = Running();
            foreach (MonoBehaviour mb in running)
                if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Send(mb, "Start"); }
            // Runs once per frame whatever dt is; Unity runs FixedUpdate zero or more times per
            // frame, to keep pace with its fixed timestep.
            Each(running, "FixedUpdate");
            ResumeCoroutines(true);
            Each(running, "Update");
            ResumeCoroutines(false);
            Each(running, "LateUpdate");
            GUI.BeginFrame();
            Each(running, "OnGUI");
            GUI.EndFrame();
            foreach (var d in toDestroy.ToList())
                if (d.at <= time + 1e-5f) { toDestroy.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null) toDestroy.Add((obj, time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (MonoBehaviour mb in Behaviours(go))
                {
                    if (mb.awoken && mb.enabled && go.activeInHierarchy) Send(mb, "OnDisable");
                    if (mb.awoken) Send(mb, "OnDestroy");
                    StopCoroutines(mb);
                    mb.destroyed = true;
                }
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // A behaviour destroyed on its own gets OnDisable but never OnDestroy here; Unity
                // also sends it OnDestroy if it was awoken.
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    StopCoroutines(mb);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.active = original.active || original.template;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            string building = buildingScene;
            buildingScene = buildingScene ?? SceneForNewObjects;
            foreach (Component c in original.components.Skip(1))
            {
                Component made = copy.AddComponent(c.GetType());
                // Copies every instance field, private and unserialized ones too, by plain
                // assignment, so references into the original hierarchy still point there; Unity's
                // Instantiate copies serialized fields and redirects references within the cloned
                // hierarchy to the copies.
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(made, f.GetValue(c));
            }
            foreach (Transform child in original.transform.children) Clone(child.gameObject, copy.transform).name = child.gameObject.name;
            buildingScene = building;
            if (building == null) FlushAwake();
            return copy;
        }

        static void FlushAwake()
        {
            List<MonoBehaviour> pending = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (MonoBehaviour mb in pending)
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        /// <summary>
        /// Loads at once, inside the call, so old-scene objects are destroyed and the builder's
        /// objects exist on return; Unity's LoadScene completes during the next frame.
        /// </summary>
        internal static void LoadScene(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject go in objects.Where(o => o.transform.parent == null && o.sceneName != DontDestroyScene).ToList())
                    DestroyNow(go);
                toDestroy.RemoveAll(d => d.obj.destroyed);
                loadedScenes.Clear();
                activeScene = name;
                levelLoadTime = time;
            }
            loadedScenes.Remove(name);
            loadedScenes.Add(name);
            string outer = buildingScene;
            buildingScene = name;
            try
            {
                if (builders.TryGetValue(name, out Action build)) build();
            }
            finally { buildingScene = outer; }
            if (outer == null) FlushAwake();
        }

        internal static void UnloadScene(string name)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && o.sceneName == name).ToList())
                DestroyNow(go);
            loadedScenes.Remove(name);
            if (activeScene == name) activeScene = loadedScenes.FirstOrDefault() ?? "";
        }
    }
}
