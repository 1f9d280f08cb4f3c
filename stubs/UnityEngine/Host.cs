// Stand-in for the Unity player loop: the host-facing driver that the start and the tests use to
// register and load scenes and to play frames, with Time, Application, Input and the scene manager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float frameStep = 0.02f;
        public static readonly List<string> errors = new List<string>();

        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Task> requests = new List<Task>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building, backPending, backDown, endOfFrame;
        internal static double now;
        internal static int frame;
        static string sceneToLoad;

        internal sealed class Pending
        {
            public readonly MonoBehaviour owner; public readonly string method; public readonly double due;
            public Pending(MonoBehaviour owner, string method, double due) { this.owner = owner; this.method = method; this.due = due; }
        }

        public static void RegisterScene(string name, Action builder) { scenes.Add((name, builder)); }

        /// <summary>Destroys every object and clears time, timers and queues; PlayerPrefs are read again from their file.</summary>
        public static void Reset()
        {
            foreach (GameObject g in liveObjects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(g);
            liveObjects.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); requests.Clear();
            colliders.Clear(); touching.Clear(); nextFrame.Clear(); errors.Clear();
            Application.openedURLs.Clear(); Gizmos.drawnIcons.Clear(); AndroidJavaObject.calls.Clear();
            AudienceNetwork.NativeAd.queuedAds.Clear();
            now = 0; frame = 0; sceneToLoad = null; backPending = backDown = false;
            Application.loadedLevel = -1;
            Debug.logger.logEnabled = true;
            PlayerPrefs.Reload();
        }

        public static void Load(string scene) { Application.LoadLevel(scene); Frame(); }
        public static void Play(float seconds) { for (double end = now + seconds - frameStep / 2; now < end;) Frame(); }
        internal static void RequestLoad(string scene) { sceneToLoad = scene; }
        internal static void OnNextFrame(Action action) { nextFrame.Add(action); }

        public static void Frame()
        {
            if (requests.Count > 0) Task.WaitAny(requests.ToArray(), (int)(frameStep * 1000));
            requests.RemoveAll(t => t.IsCompleted);
            frame++;
            now += frameStep;
            backDown = backPending; backPending = false;
            Action[] actions = nextFrame.ToArray(); nextFrame.Clear();
            foreach (Action a in actions) Guard(a, "host answer");

            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToArray())
            {
                if (!b.isActiveAndEnabled || b.destroyed) continue;
                b.started = true;
                if (Call(b, "Start", null, out object ret) && ret is IEnumerator e) b.StartCoroutine(e);
            }
            Triggers();
            // Frame never calls FixedUpdate or LateUpdate. Unity's player loop calls LateUpdate
            // every frame and FixedUpdate on its own fixed timestep.
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToArray())
                if (b.isActiveAndEnabled && !b.destroyed) Call(b, "Update", null);
            foreach (Pending p in invokes.Where(p => p.due <= now + 1e-6).OrderBy(p => p.due).ToArray())
            {
                invokes.Remove(p);
                if (p.owner) Call(p.owner, p.method, null);
            }
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && !(c.wait is WaitForEndOfFrame) && Ready(c)) Step(c);
            foreach (Animator a in liveObjects.ToArray().SelectMany(g => g.components).OfType<Animator>().ToArray()) a.Advance(frameStep);
            // OnGUI is called once per frame here. Unity calls it once for each GUI event, at
            // least layout and repaint, so often several times a frame.
            Broadcast("OnGUI", null);

            endOfFrame = true;
            foreach (Coroutine c in coroutines.Where(c => !c.done && c.wait is WaitForEndOfFrame && c.readyFrame <= frame).ToArray()) Step(c);
            endOfFrame = false;
            coroutines.RemoveAll(c => c.done);
            backDown = false;
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0]; destroyQueue.RemoveAt(0);
                if (o is GameObject g) DestroyNow(g); else if (o is Component c) DestroyComponent(c);
            }
            if (sceneToLoad != null) LoadNow();
        }

        /// <summary>UnitySendMessage: the host sends a message to an active object found by name or path.</summary>
        public static void SendMessage(string objectName, string method, string argument = null)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null) Debug.LogError("UnitySendMessage: no active object " + objectName);
            else go.SendMessage(method, argument);
        }

        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void Quit() { Broadcast("OnApplicationQuit", null); PlayerPrefs.Save(); }
        public static void PressBack() { backPending = true; }
        public static void DrawGizmos() { Broadcast("OnDrawGizmos", null); }

        /// <summary>A GameObject by its path from a root object, active or not.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject root in liveObjects.Where(g => g.transform.parent == null && g.name == parts[0]).ToArray())
            {
                if (parts.Length == 1) return root;
                Transform t = root.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        static void Broadcast(string message, object argument)
        {
            foreach (MonoBehaviour b in Behaviours().ToArray())
                if (b.isActiveAndEnabled && !b.destroyed) Call(b, message, argument);
        }

        static IEnumerable<MonoBehaviour> Behaviours() { return liveObjects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()); }

        static void LoadNow()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject g in liveObjects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(g);
            // A name that was never registered still destroys the old scene and raises sceneLoaded
            // with index -1. Unity instead logs an error and loads nothing.
            int index = scenes.FindIndex(s => s.name == name);
            int first = liveObjects.Count;
            building = true;
            try { if (index >= 0) scenes[index].build(); }
            finally { building = false; }
            Application.loadedLevel = index;
            foreach (GameObject g in liveObjects.Skip(first).ToArray())
                if (g.activeInHierarchy) WakeOwn(g);
            SceneManager.RaiseLoaded(new Scene(name, index));
        }

        internal static void Wake(GameObject go)
        {
            if (building) return;
            WakeOwn(go);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Wake(child.gameObject);
        }

        static void WakeOwn(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) if (go.activeInHierarchy) WakeComponent(c);
        }

        internal static void WakeComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Collider2D col && !colliders.Contains(col)) colliders.Add(col);
            if (!(c is Behaviour b)) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake", null); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
        }

        /// <summary>Sends OnDisable through an object that leaves the hierarchy's active part and ends its coroutines.</summary>
        internal static void Disable(GameObject go, bool includeSelf = true)
        {
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Disable(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.awoken && b.enabled) Call(b, "OnDisable", null);
                coroutines.ForEach(co => { if (co.owner == (object)c) co.done = true; });
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Disable(go);
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c, false);
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            liveObjects.Remove(go);
        }

        static void DestroyComponent(Component c, bool disable = true)
        {
            if (c.destroyed) return;
            if (disable && c is Behaviour b && b.enabled && b.awoken && c.gameObject.activeInHierarchy) Call(c, "OnDisable", null);
            if (c.awoken) Call(c, "OnDestroy", null);
            c.destroyed = true;
            invokes.RemoveAll(p => p.owner == (object)c);
            coroutines.ForEach(co => { if (co.owner == (object)c) co.done = true; });
            if (c is Collider2D col) colliders.Remove(col);
        }

        static void Triggers()
        {
            Collider2D[] active = colliders.Where(c => c && c.enabled && c.gameObject.activeInHierarchy).ToArray();
            var overlapping = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < active.Length; i++)
                for (int j = i + 1; j < active.Length; j++)
                    if (active[i].gameObject != active[j].gameObject && active[i].Overlaps(active[j])) overlapping.Add((active[i], active[j]));
            // Only entry is reported. OnTriggerStay2D and OnTriggerExit2D are never sent here,
            // unlike Unity.
            foreach ((Collider2D a, Collider2D b) in overlapping.Where(p => !touching.Contains(p)).ToArray())
            {
                if (a && a.gameObject.activeInHierarchy) Deliver(a.gameObject, b);
                if (b && b.gameObject.activeInHierarchy) Deliver(b.gameObject, a);
            }
            touching.Clear();
            touching.UnionWith(overlapping);
        }

        static void Deliver(GameObject go, Collider2D other)
        {
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
                if (m.isActiveAndEnabled) Call(m, "OnTriggerEnter2D", other);
        }

        static bool Ready(Coroutine c)
        {
            if (c.wait is Coroutine inner) return inner.done;
            if (c.wait is WaitForSeconds w) return now + 1e-6 >= c.resumeAt;
            return c.readyFrame < frame;
        }

        internal static void Step(Coroutine c)
        {
            try
            {
                if (c.done || !c.owner || !c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { c.done = true; Report(c.owner.GetType().Name + " coroutine", e); return; }
            c.wait = c.routine.Current;
            c.readyFrame = endOfFrame ? frame + 1 : frame;
            if (c.wait is WaitForSeconds w) c.resumeAt = now + w.seconds;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        internal static bool Call(Component target, string name, object argument) { return Call(target, name, argument, out _); }
        internal static bool Call(Component target, string name, object argument, out object result)
        {
            result = null;
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { argument };
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(target.GetType().Name + "." + name, e.InnerException); }
            catch (ArgumentException e) { Report(target.GetType().Name + "." + name, e); }
            return true;
        }

        internal static void Guard(Action action, string what)
        {
            try { action(); } catch (Exception e) { Report(what, e); }
        }

        static void Report(string where, Exception e)
        {
            string line = e.GetType().Name + " in " + where + ": " + e.Message;
            errors.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class Time
    {
        public static float time => (float)EngineHost.now;
        /// <summary>
        /// Always the fixed frameStep. In Unity, deltaTime is the measured duration of the last
        /// frame.
        /// </summary>
        public static float deltaTime => EngineHost.frameStep;
    }

    public static class Application
    {
        public static readonly List<string> openedURLs = new List<string>();
        public static int loadedLevel { get; internal set; } = -1;
        public static void LoadLevel(string name) { EngineHost.RequestLoad(name); }
        /// <summary>
        /// The URL is only recorded and printed. Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("OpenURL " + url);
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>
        /// Escape is the only key, and it reads as down only during the frame that follows
        /// PressBack. Unity reports it for the real keyboard key and for the Android back button.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && EngineHost.backDown; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(Scene scene)
        {
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new System.Delegate[0])
                EngineHost.Guard(() => handler(scene, LoadSceneMode.Single), "sceneLoaded");
        }
    }
}
