// A stand-in for Unity's objects, components, transforms and frame loop: not the engine, only the
// members that src/ and host/ call.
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
        public string name { get; set; }

        public static bool operator ==(Object a, Object b) =>
            (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && this == null;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// Only a GameObject is cloned here, and anything else throws. Unity's Instantiate also
        /// takes a component, cloning its whole object and returning the copy's component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object =>
            (T)(Object)(original as GameObject ?? throw new ArgumentException("only a GameObject is cloned")).Clone(null);

        /// <summary>
        /// Destruction happens at once here; Unity puts off destroying an object until after the
        /// current update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c && c) { c.gameObject.components.Remove(c); (c as Behaviour)?.Deactivate(); c.destroyed = true; }
            else if (obj != null) obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, where Unity throws for a tag that is not defined
        /// in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            transform.name = name;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in components.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(r.m_Type) == null) AddComponent(r.m_Type);
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            // Each component keeps its own copy of the name it had at AddComponent. In Unity, a
            // component's name is its GameObject's, so renaming either one renames both.
            c.name = name;
            components.Add(c);
            Refresh();
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        // Calls Awake/OnEnable or OnDisable on each behaviour of this object and its children whose
        // activity changed; nothing runs while a scene is being built.
        internal void Refresh()
        {
            if (Engine.loading) return;
            foreach (Behaviour b in components.OfType<Behaviour>().ToArray())
                if (activeInHierarchy) b.Activate(); else b.Deactivate();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Refresh();
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name + (parent == null ? "(Clone)" : "")) { layer = layer, tag = tag, activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            copy.transform.SetParent(parent, false);
            foreach (Component c in components.Skip(1))
            {
                Component clone = c.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
            copy.Refresh();
            return copy;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (Behaviour b in components.OfType<Behaviour>()) b.Deactivate();
            Engine.coroutines.RemoveAll(c => c.owner.gameObject == this);
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            transform.parent = null;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);

        internal Component Copy()
        {
            // The copy shares every reference field with the original, arrays included. Unity's
            // Instantiate copies serialized arrays and points references inside the hierarchy at
            // the clone's own objects.
            Component c = (Component)MemberwiseClone();
            (c as Behaviour)?.ResetLife();
            return c;
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        private bool awoken, live;
        internal bool started;

        public bool enabled
        {
            get => _enabled;
            set { _enabled = value; if (value && gameObject.activeInHierarchy && !Engine.loading) Activate(); else if (!value) Deactivate(); }
        }
        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;

        internal void ResetLife() { awoken = live = started = false; }

        internal void Activate()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (_enabled && !live && gameObject.activeInHierarchy) { live = true; Call("OnEnable"); }
        }

        internal void Deactivate()
        {
            if (!live) return;
            live = false;
            Engine.coroutines.RemoveAll(c => c.owner == this && !gameObject.activeInHierarchy);
            Call("OnDisable");
        }

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls a life-cycle method as the engine does, public or not, declared here or inherited;
        // an exception is logged and the frame goes on.
        internal void Call(string method)
        {
            if (!methods.TryGetValue((GetType(), method), out MethodInfo m))
            {
                for (Type t = GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(GetType(), method)] = m;
            }
            try { m?.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            if (c.Step()) Engine.coroutines.Add(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        private float resumeTime;
        private int resumeFrame;

        internal bool Ready => Time.frameCount >= resumeFrame && Time.time >= resumeTime - 1e-4f;

        // Runs to the next yield; false once the routine has ended.
        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            resumeFrame = Time.frameCount + 1;
            resumeTime = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    // The host's side of the engine: runs frames and holds the live objects.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;

        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy).ToArray();

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            // Start runs before the frame's input, as the engine's startup step comes first.
            foreach (Behaviour b in Live())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; b.Call("Start"); }
            InputSystem.InputSystem.Update();
            foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled) b.Call("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c) || !c.Ready) continue;
                bool more;
                try { more = c.Step(); }
                catch (Exception e) { Debug.LogError(e); more = false; }
                if (!more) coroutines.Remove(c);
            }
            foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled) b.Call("LateUpdate");
            SceneManagement.SceneManager.LoadPending();
        }

        private static Behaviour[] Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>()).ToArray();

        // Unloads everything, newest first, so each OnDisable still finds what it was given.
        public static void Unload()
        {
            while (objects.Count > 0) objects[objects.Count - 1].DestroyNow();
            coroutines.Clear();
        }

        // Builds a scene with its objects' life cycle held back, then wakes them, as a scene load does.
        internal static void Build(Action builder)
        {
            loading = true;
            try { builder(); }
            finally { loading = false; }
            foreach (GameObject o in objects.ToArray()) if (o.transform.parent == null) o.Refresh();
        }
    }
}
