// Stand-in for the Unity player loop. Engine is the one non-Unity entry point: Run(seconds) runs
// frames of a fixed unscaled step, Reset() clears the world. World holds what the engine keeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Steps the world at a fixed 0.02 s per frame, so deltaTime never varies the way Unity's
    /// measured frame times do; Engine itself has no Unity counterpart.
    /// </summary>
    public static class Engine
    {
        public const float Step = 0.02f;

        /// <summary>Runs frames until the given unscaled seconds have passed.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Step); n > 0; n--) World.Frame();
        }

        /// <summary>Clears every object, timer, tween, input axis and the loaded PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (var g in World.objects)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            World.objects.Clear(); World.routines.Clear(); World.invokes.Clear(); World.destroys.Clear();
            World.time = 0; World.frame = 0; Time.timeScale = 1;
            Physics2D.contacts.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.axes.Clear();
            PlayerPrefs.prefs = null;
        }
    }

    static class World
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static double time;
        internal static int frame;

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray()
                .Where(b => b && b.enabled && b.gameObject.activeInHierarchy);
        }

        /// <summary>Runs a script callback; an exception is logged and play goes on, as in Unity.</summary>
        internal static void Call(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Physics runs once per frame and no FixedUpdate message is ever sent, whereas Unity calls
        /// FixedUpdate at each fixed step before its physics.
        /// </summary>
        internal static void Frame()
        {
            frame++;
            Time.deltaTime = Engine.Step * Time.timeScale;
            time += Time.deltaTime;
            Begin();
            Physics2D.Simulate();
            Begin();
            foreach (var b in Live()) b.Message("Update");
            foreach (var c in routines.ToArray())
                if (c.frame < frame && time + 1e-6 >= c.wakeAt && routines.Contains(c)) Step(c);
            foreach (var i in invokes.Where(i => time + 1e-6 >= i.at).ToArray())
            {
                invokes.Remove(i);
                if (i.owner) i.owner.Message(i.method);
            }
            foreach (var b in Live()) b.Message("LateUpdate");
            DG.Tweening.DOTween.Advance(Time.deltaTime, Engine.Step);
            foreach (var d in destroys.Where(d => time + 1e-6 >= d.at).ToArray())
            {
                destroys.Remove(d);
                Remove(d.obj);
            }
        }

        /// <summary>Start runs before a behaviour's first physics step and first Update.</summary>
        static void Begin()
        {
            for (var due = Live().Where(b => !b.started).ToArray(); due.Length > 0; due = Live().Where(b => !b.started).ToArray())
                foreach (var b in due) { b.started = true; b.Message("Start"); }
        }

        /// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time,
        /// an enumerator runs nested.</summary>
        internal static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                bool more = false;
                Call(() => more = c.stack.Peek().MoveNext());
                if (!routines.Contains(c)) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = c.stack.Peek().Current;
                if (y is IEnumerator e) { c.stack.Push(e); continue; }
                c.frame = frame;
                // Any other yielded value, a Coroutine included, resumes on the next frame; Unity
                // instead waits for a yielded Coroutine to run to its end.
                c.wakeAt = y is WaitForSeconds w ? time + w.seconds : 0;
                return;
            }
            routines.Remove(c);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (var g in Tree(go).Where(g => g.activeSelf).ToArray())
                foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!b || b.gameObject.activeInHierarchy != active) continue;
                    if (active) b.Activate();
                    else
                    {
                        routines.RemoveAll(c => c.owner == b);
                        if (b.awoken && b.enabled) b.Message("OnDisable");
                    }
                }
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));
        }

        /// <summary>
        /// Sends OnDisable but never OnDestroy, which Unity sends to each destroyed MonoBehaviour.
        /// </summary>
        static void Remove(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) ActiveChanged(g, false);
                foreach (var x in Tree(g).ToArray())
                {
                    foreach (var c in x.components) c.destroyed = true;
                    x.destroyed = true;
                    objects.Remove(x);
                }
                g.transform.parent = null;
            }
            else if (o is Component c && !(o is Transform))
            {
                if (c is MonoBehaviour b)
                {
                    routines.RemoveAll(r => r.owner == b);
                    if (b.enabled && b.gameObject.activeInHierarchy) b.Message("OnDisable");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Instantiate: a new hierarchy whose components get the public fields of the original,
        /// arrays and lists copied, references into the original pointed at the copy's own parts.</summary>
        internal static GameObject Clone(GameObject src, Transform parent, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy(src, map);
            root.name = src.name + "(Clone)";
            // Only public fields are copied; Unity's Instantiate also copies private fields marked
            // SerializeField, which here keep their defaults.
            foreach (var pair in map.Where(p => p.Key is Component).ToArray())
                foreach (var f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            var t = root.transform;
            t.SetParent(parent, false);
            t.position = position;
            t.rotation = rotation;
            if (root.activeInHierarchy) ActiveChanged(root, true);
            return root;
        }

        static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = src.tag;
            g.layer = src.layer;
            if (!src.activeSelf) g.SetActive(false);
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.components.Where(c => !(c is Transform)))
                map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in src.transform.children)
                Copy(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) copy.Add(Remap(x, map));
                return copy;
            }
            // Other reference values, such as serializable class instances, stay shared with the
            // original, while Unity's Instantiate gives the copy its own.
            return v;
        }
    }
}
