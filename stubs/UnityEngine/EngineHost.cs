// Stand-in for the Unity engine's player loop: the public host API that runs frames on a fixed clock
// (no waiting on the wall clock), coroutines, Invoke, blank placeholders and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal object wait;
        internal float waitStart;
        internal int frame, phase;
        internal bool done;
    }

    public static class EngineHost
    {
        // Seconds of game time per frame (the fixed frame clock).
        public static float FrameSeconds = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static readonly List<Tuple<MonoBehaviour, string>> invokes = new List<Tuple<MonoBehaviour, string>>();
        static List<Action> deferred = new List<Action>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly SemaphoreSlim postedSignal = new SemaphoreSlim(0);
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int phaseId, pending, blankDepth;

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        // Destroys every object and clears the clock, coroutines, timers and the PlayerPrefs cache.
        public static void Reset()
        {
            foreach (var go in objects.ToList()) if (go.transform.parent == null) go.DestroyNow();
            objects.Clear();
            routines.Clear(); timers.Clear(); invokes.Clear(); deferred.Clear();
            while (posted.TryDequeue(out _)) { }
            Time.Reset();
            PlayerPrefs.Reset();
        }

        // Runs an action on the frame loop (main thread); safe to call from any thread.
        public static void Post(Action action) { posted.Enqueue(action); postedSignal.Release(); }
        internal static void BeginPending() { Interlocked.Increment(ref pending); }
        internal static void EndPending(Action action) { Post(action); Interlocked.Decrement(ref pending); }

        static void Frame()
        {
            // Work from other threads (web replies) is delivered here; while some is awaited, give it a moment.
            if (posted.IsEmpty && pending > 0) postedSignal.Wait(20);
            Time.Advance(FrameSeconds);
            while (posted.TryDequeue(out var action)) Safe(action);

            var behaviours = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            foreach (var b in behaviours.Where(Live)) if (!b.started) { b.started = true; b.Call("Start"); }
            foreach (var b in behaviours.Where(b => Live(b) && b.started)) b.Call("Update");

            var due = timers.Where(t => t.Key <= Time.time).ToList();
            timers = timers.Except(due).ToList();
            foreach (var t in due) Safe(t.Value);

            StepRoutines(false);
            foreach (var b in behaviours.Where(b => Live(b) && b.started)) b.Call("LateUpdate");
            StepRoutines(true);

            var later = deferred; deferred = new List<Action>();
            foreach (var d in later) Safe(d);
        }

        static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void StepRoutines(bool endOfFrame)
        {
            phaseId++;
            foreach (var c in routines.ToList())
            {
                // A coroutine whose GameObject is inactive is only skipped here and resumes when
                // the object becomes active again; Unity stops the coroutine for good when its
                // GameObject is deactivated.
                if (c.done || c.phase == phaseId || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
                if (Ready(c, endOfFrame)) Advance(c);
            }
            routines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            var w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds s) return Time.time - c.waitStart >= s.seconds;
            if (w is WaitUntil u) return u.predicate();
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            return c.frame < Time.frameCount;
        }

        static void Advance(Coroutine c)
        {
            c.phase = phaseId;
            c.frame = Time.frameCount;
            c.waitStart = Time.time;
            try
            {
                if (!c.root.MoveNext()) { c.done = true; return; }
                c.wait = c.root.Current;
            }
            catch (Exception e) { Debug.LogException(e); c.done = true; return; }
            if (c.wait is IEnumerator nested) c.wait = Start(c.owner, nested);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, root = routine };
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in routines.Where(c => c.owner == (object)owner && which(c))) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            var entry = Tuple.Create(owner, method);
            invokes.Add(entry);
            After(delay, () => { if (invokes.Remove(entry) && !owner.destroyed) Call(owner, method); });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.Item1 == (object)owner && (method == null || i.Item2 == method));
        }

        internal static void After(float seconds, Action action) { timers.Add(new KeyValuePair<float, Action>(Time.time + seconds, action)); }
        internal static void Defer(Action action) { deferred.Add(action); }

        internal static void Forget(Behaviour b)
        {
            foreach (var c in routines.Where(c => c.owner == (object)b)) c.done = true;
            invokes.RemoveAll(i => i.Item1 == (object)b);
        }

        internal static void Call(Behaviour target, string name)
        {
            var key = target.GetType().FullName + "." + name;
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = target.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                var result = m.Invoke(target, null);
                if (result is IEnumerator routine && target is MonoBehaviour mb) Start(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static void Safe(Action action)
        {
            try { action(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Unregister(GameObject go) { objects.Remove(go); }
        internal static IEnumerable<GameObject> Roots() { return objects.Where(g => g.transform.parent == null && !g.isAsset).ToList(); }

        // Serialized fields (public or [SerializeField]) of engine, widget or component types get blank placeholders.
        internal static void FillBlanks(Component owner)
        {
            if (blankDepth > 3) return;
            blankDepth++;
            try
            {
                FillBlanks(owner, owner, owner.GetType());
            }
            finally { blankDepth--; }
        }

        // The fields of a [Serializable] plain class held by a component are serialized with it, so they get blanks too.
        static void FillBlanks(object holder, Component owner, Type type)
        {
            foreach (var f in SerializedFields(type))
            {
                if (f.GetValue(holder) == null) f.SetValue(holder, Blank(f.FieldType, f.Name, owner.transform));
                else if (f.FieldType.IsDefined(typeof(SerializableAttribute), false) && f.FieldType.IsClass && f.FieldType.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(f.FieldType)) FillBlanks(f.GetValue(holder), owner, f.FieldType);
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly) yield return f;
        }

        internal static object Blank(Type type, string name, Transform parent)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray)
            {
                // A serialized array of components lists the parts of the owner's own hierarchy: its children's components of that type.
                var element = type.GetElementType();
                // Unity gives an unassigned serialized array an empty array, not the components of
                // the owner's children.
                var parts = parent != null && typeof(Component).IsAssignableFrom(element)
                    ? parent.GetComponentsInChildren<Component>(true).Where(c => element.IsInstanceOfType(c) && c.transform != parent).ToArray() : new Component[0];
                var array = Array.CreateInstance(element, parts.Length);
                Array.Copy(parts, array, parts.Length);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            // A null field of a [Serializable] plain class stays null here, while Unity's
            // serializer gives it a new instance; an unassigned engine object reference, which
            // Unity leaves null, gets a placeholder below.
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // As in a prefab, a widget sits in a group of its own: hiding the widget's parent hides that group only.
                if (parent != null && typeof(global::UIWidget).IsAssignableFrom(type)) parent = ((GameObject)Blank(typeof(GameObject), name + "Group", parent)).transform;
                var go = new GameObject(name) { isBlank = true };
                go.transform.SetParent(parent, false);
                return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
            }
            return type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
        }

        // Instantiate: a copy of the GameObject with its children, components and their field values;
        // references into the copied hierarchy point at the copies.
        internal static Object Copy(Object original, Transform parent)
        {
            if (!(original is GameObject) && !(original is Component)) return original;
            var source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (parent != null) clone.transform.SetParent(parent, false);
            clone.transform.Walk(t => t.gameObject.isAsset = false);
            clone.transform.Walk(t => t.gameObject.ActivationChanged());
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, isAsset = true };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            var tr = go.transform;
            tr.localPosition = source.transform.localPosition; tr.localScale = source.transform.localScale; tr.localRotation = source.transform.localRotation;
            map[source.transform] = tr;
            foreach (var c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectRef = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, map).transform.SetParent(tr, false);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(EngineHost).Assembly;
            for (var t = from.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engineType || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false))) f.SetValue(to, Remap(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value != null && map.TryGetValue(value, out var copy)) return copy;
            if (value is Array a)
            {
                var arr = (Array)a.Clone();
                for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                return arr;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) l.Add(Remap(item, map));
                return l;
            }
            // A plain object that is neither an array nor a generic list, such as a [Serializable]
            // class, keeps the original's reference, so the original and the copy share it;
            // Unity's Instantiate gives the copy its own instance.
            return value;
        }
    }
}
