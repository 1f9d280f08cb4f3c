// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// RectTransform, MonoBehaviour): only what the game's scripts call, run by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { if (obj) EngineHost.destroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // The root of the object's hierarchy is kept, where Unity keeps only root GameObjects
            // and merely warns when given a child.
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return EngineHost.liveObjects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c));
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(null, map);
            copy.name = source.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>()) c.RemapReferences(map);
            if (copy.activeInHierarchy) EngineHost.Wake(copy);
            return map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true, keepOnLoad;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives a plain Transform to
            // objects made this way.
            transform = (Transform)Attach(new RectTransform());
            EngineHost.liveObjects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => !destroyed && activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeFlag) return;
            bool was = activeInHierarchy;
            if (was) EngineHost.Disable(this);
            activeFlag = value;
            if (!was && activeInHierarchy) EngineHost.Wake(this);
        }

        /// <summary>
        /// A tag that is not defined is simply compared, unlike Unity, which reports an error for
        /// it.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (activeInHierarchy && !EngineHost.building) EngineHost.WakeComponent(c);
            return c;
        }

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name)
        {
            // The leading slash is trimmed, so "/Name" also finds a child called Name, where Unity
            // then looks only at root objects; a longer path must start at a root.
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject g in EngineHost.liveObjects.ToArray())
            {
                if (!g.activeInHierarchy || g.name != path[0]) continue;
                if (path.Length == 1) return g;
                if (g.transform.parent != null) continue;
                Transform t = g.transform.Find(string.Join("/", path.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) received |= EngineHost.Call(c, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, activeFlag = activeFlag };
            map[this] = copy;
            RectTransform from = (RectTransform)transform, to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition; to.localScale = from.localScale; to.sizeDelta = from.sizeDelta;
            map[from] = to;
            if (parent != null) to.SetParent(parent, false);
            foreach (Component c in components.Where(c => !(c is Transform) && !c.destroyed))
                map[c] = copy.Attach(c.CloneFor());
            foreach (Transform child in from.children.ToArray()) child.gameObject.CloneTree(to, map);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        internal virtual Component CloneFor()
        {
            var c = (Component)MemberwiseClone();
            c.awoken = c.started = false;
            return c;
        }

        internal void RemapReferences(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(this);
                    if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(this, m);
                    else if (v is Events.UnityEvent unityEvent) f.SetValue(this, unityEvent.CloneFor(map));
                    else if (v is Object[] arr && arr.Any(e => e != null && map.ContainsKey(e)))
                    {
                        var copy = (Object[])arr.Clone();
                        for (int i = 0; i < copy.Length; i++) if (copy[i] != null && map.TryGetValue(copy[i], out Object n)) copy[i] = n;
                        f.SetValue(this, copy);
                    }
                }
        }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (value == enabledFlag) return;
                enabledFlag = value;
                if (awoken && gameObject.activeInHierarchy) EngineHost.Call(this, value ? "OnEnable" : "OnDisable", null);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { EngineHost.invokes.Add(new EngineHost.Pending(this, methodName, EngineHost.now + time)); }
        public void CancelInvoke() { EngineHost.invokes.RemoveAll(p => p.owner == (object)this); }
        public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(p => p.owner == (object)this && p.method == methodName); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)EngineHost.Method(GetType(), methodName).Invoke(this, null)); }
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            EngineHost.coroutines.Add(c);
            EngineHost.Step(c);
            return c;
        }
    }

    public class ScriptableObject : Object { }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;
        internal double resumeAt;
        internal int readyFrame;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            // Positions just add up the local positions, ignoring rotation and scale, unlike
            // Unity. For example, local (10,0,0) under a parent at (5,5,0) gives (15,5,0), even
            // when the parent is scaled by 2.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 TransformPoint(Vector3 point) { return position + point; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            if (was && !gameObject.activeInHierarchy) EngineHost.Disable(gameObject, true);
            else if (!was && gameObject.activeInHierarchy) EngineHost.Wake(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// A root object gives 0 here, where Unity gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }
        public void SetAsFirstSibling() { parentTransform?.children.Remove(this); parentTransform?.children.Insert(0, this); }
        public void SetAsLastSibling() { parentTransform?.children.Remove(this); parentTransform?.children.Add(this); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            // This is the local position's x and y, measured from the parent's origin rather than
            // from the anchors as in Unity.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            Vector3 p = position;
            // Corners surround position as if the pivot were the centre and sizeDelta the size,
            // with scale ignored. Position (100,50,0) and sizeDelta (40,20) give x 80 to 120 and y
            // 40 to 60, whereas Unity also applies the pivot, anchors and scale.
            float w = sizeDelta.x / 2, h = sizeDelta.y / 2;
            corners[0] = new Vector3(p.x - w, p.y - h, p.z);
            corners[1] = new Vector3(p.x - w, p.y + h, p.z);
            corners[2] = new Vector3(p.x + w, p.y + h, p.z);
            corners[3] = new Vector3(p.x + w, p.y - h, p.z);
        }
    }
}
