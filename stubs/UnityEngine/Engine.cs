// Stand-in for the Unity engine's player loop: message dispatch found by name up the class hierarchy,
// Start/Update (Update in the project's script execution order), coroutines, Invoke, end-of-frame destruction
// and Instantiate's hierarchy clone.
// The console host drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Frame runs these steps in order: Start for behaviours not yet started, Update sorted by
    /// ExecutionOrder, due coroutines, due repeating invokes, LateTick, end-of-frame coroutines,
    /// then queued destruction. No LateUpdate or FixedUpdate message is ever sent, unlike Unity,
    /// which sends both.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, float at, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The project's script execution order: a type with a higher number updates later; the rest are 0.</summary>
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

        /// <summary>Runs once per frame after the coroutines (the tween engine hooks in here).</summary>
        public static event Action LateTick;
        public static bool QuitRequested { get; internal set; }

        /// <summary>Calls the message method of that name, searched from the most derived class up.</summary>
        public static void Send(object target, string message, params object[] args)
        {
            var type = target.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
                messages[(type, message)] = method;
            }
            if (method == null)
                return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject))
                    yield return g;
        }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.awoken)
                return;
            b.awoken = true;
            behaviours.Add(b);
            Send(b, "Awake");
            if (b.enabled && !b.destroyed)
                Send(b, "OnEnable");
        }

        internal static void Propagate(GameObject go, bool nowActive)
        {
            foreach (var c in go.components.ToList())
            {
                if (nowActive) { if (c is Behaviour b && b.awoken) { if (b.enabled) Send(b, "OnEnable"); } else Awaken(c); }
                else if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled) Send(b, "OnDisable");
                    if (b is MonoBehaviour m) StopCoroutines(m);
                }
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.active)
                    Propagate(child.gameObject, nowActive);
        }

        internal static T[] Find<T>(bool includeInactive) where T : Object
        {
            return roots.ToList().SelectMany(Subtree).Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed).ToArray();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner))
                co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
        {
            invokes.Add((target, method, Time.time + time, rate));
        }

        static void Step(Coroutine co)
        {
            try
            {
                while (!co.done && co.stack.Count > 0)
                {
                    var top = co.stack.Peek();
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                    // A yielded Coroutine handle, such as the result of StartCoroutine, only waits
                    // one frame here, unlike Unity, which waits until that coroutine has finished.
                    switch (top.Current)
                    {
                        case IEnumerator nested: co.stack.Push(nested); continue;
                        case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; break;
                        case WaitForEndOfFrame _: co.endOfFrame = true; break;
                    }
                    co.readyFrame = Time.frameCount + 1;
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            co.done = true;
        }

        /// <summary>One frame of the player loop, dt seconds after the last one.</summary>
        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.deltaTime = Math.Min(dt, 0.3333f);
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            bool Live(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
            foreach (var b in behaviours.ToList().Where(b => !b.started && Live(b)))
            {
                b.started = true;
                // A Start declared as IEnumerator only creates its iterator here, and none of its
                // body runs, unlike Unity, which runs such a Start as a coroutine.
                Send(b, "Start");
            }
            foreach (var b in behaviours.ToList().Where(b => b.started && Live(b)).OrderBy(b => ExecutionOrder.GetValueOrDefault(b.GetType())))
                Send(b, "Update");
            foreach (var co in coroutines.ToList().Where(c => !c.done && !c.endOfFrame && c.readyFrame <= Time.frameCount && c.resumeAt <= Time.time))
                Step(co);
            for (int i = 0; i < invokes.Count; i++)
            {
                var inv = invokes[i];
                if (inv.target.destroyed) { invokes.RemoveAt(i--); continue; }
                if (inv.at > Time.time || !inv.target.gameObject.activeInHierarchy) continue;
                invokes[i] = (inv.target, inv.method, inv.at + Math.Max(inv.rate, 0.0001f), inv.rate);
                Send(inv.target, inv.method);
            }
            LateTick?.Invoke();
            foreach (var co in coroutines.ToList().Where(c => !c.done && c.endOfFrame))
            {
                co.endOfFrame = false;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            Input.EndFrame();
            foreach (var obj in pendingDestroy.ToList())
                DestroyNow(obj);
            pendingDestroy.Clear();
        }

        /// <summary>A screen outside the game (an ad, a game service UI) covers the app, which goes to the background until it closes.</summary>
        public static void Covered(bool covered) { Broadcast("OnApplicationPause", covered); }

        /// <summary>Raises a message such as OnApplicationPause on every live behaviour.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (var b in behaviours.ToList().Where(b => !b.destroyed && b.gameObject.activeInHierarchy))
                Send(b, message, args);
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !pendingDestroy.Contains(obj))
                pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            IEnumerable<Component> comps = go != null ? Subtree(go).SelectMany(g => g.components).ToList() : new[] { (Component)obj };
            foreach (var c in comps.OfType<Behaviour>().Where(b => b.awoken))
            {
                if (c.enabled && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
                Send(c, "OnDestroy");
                if (c is MonoBehaviour m) StopCoroutines(m);
            }
            // Destroying a lone Transform here just removes it from its game object, unlike Unity,
            // which refuses with an error and requires destroying the game object instead.
            if (go != null)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                foreach (var g in Subtree(go).ToList()) g.destroyed = true;
            }
            else ((Component)obj).gameObject.components.Remove((Component)obj);
            foreach (var c in comps) c.destroyed = true;
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CopyTree(original, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c)
                    Serialization.CopyFields(c, pair.Value, map);
            clone.active = false;
            clone.transform.SetParent(parent);
            clone.active = original.active;
            if (clone.activeInHierarchy)
                Propagate(clone, true);
            return clone;
        }

        static GameObject CopyTree(GameObject original, Dictionary<object, object> map)
        {
            // The clone keeps the original's name, unlike Unity's Instantiate, which appends
            // "(Clone)" to the root clone's name.
            var go = new GameObject(original.name, true) { active = original.active };
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (var c in original.components.Skip(1))
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in original.transform.children)
            {
                var copy = CopyTree(child.gameObject, map);
                copy.transform.parentTransform = go.transform;
                go.transform.children.Add(copy.transform);
            }
            return go;
        }
    }
}
