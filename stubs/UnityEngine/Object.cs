// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
// Plain C#; World (Engine.cs) runs the life cycle, frames, coroutines and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects are plain C# instances; destroyed ones test false and equal null, and Destroy only
    /// queues them for the end of a frame.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null and tests false, as in Unity.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = World.Clone(src, parent, position, rotation);
            return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
        }
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) World.destroys.Add((obj, World.time + t));
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return World.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        bool self = true;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            transform = (Transform)Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            World.objects.Add(this);
            foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy { get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            self = value;
            if (was != activeInHierarchy) World.ActiveChanged(this, !was);
        }

        public Component AddComponent(Type type)
        {
            var c = Attach((Component)Activator.CreateInstance(type, true));
            if (activeInHierarchy && c is MonoBehaviour mb) mb.Activate();
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && c); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(c => (c as Object)); }

        /// <summary>
        /// No check of active state or receivers: Unity's SendMessage skips inactive objects and by
        /// default logs an error when no component has the method.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
            {
                var m = mb.GetType().GetMethod(methodName, World.Flags);
                if (m != null) World.Call(() => m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value }));
            }
        }

        /// <summary>
        /// Any tag string is accepted and gives null when nothing matches; Unity throws for a tag
        /// not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return World.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        GameObject go;
        /// <summary>
        /// The name is copied once at attach, so renaming the GameObject later (as Clone does)
        /// leaves components with the old name; Unity's Component.name always reads the
        /// GameObject's name.
        /// </summary>
        public GameObject gameObject { get { return go; } internal set { go = value; name = value.name; } }
        public Transform transform { get { return go.transform; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        public bool CompareTag(string t) { return go.tag == t; }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double wakeAt;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Activate()
        {
            if (!awoken) { awoken = true; Message("Awake"); }
            if (enabled) Message("OnEnable");
        }

        internal void Message(string method, params object[] args)
        {
            var m = GetType().GetMethod(method, World.Flags, null, args.Select(a => a.GetType()).ToArray(), null);
            if (m != null) World.Call(() => m.Invoke(this, args));
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, root = routine };
            c.stack.Push(routine);
            World.routines.Add(c);
            World.Step(c);
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { World.routines.RemoveAll(c => c.root == routine); }

        public void Invoke(string methodName, float time) { World.invokes.Add((this, methodName, World.time + time)); }
        public void CancelInvoke() { World.invokes.RemoveAll(i => i.owner == this); }

        public static void print(object message) { Debug.Log(message); }
    }
}
