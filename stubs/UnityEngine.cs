// Stands in for the Unity engine's objects, components and hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;
        private readonly int id = ++lastId;
        private bool destroyed;
        public string name;
        public int GetInstanceID() => id;
        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            obj.destroyed = true;
            if (obj is Component component) component.gameObject.components.Remove(component);
            Call(obj, "OnDestroy");
        }
        internal static void Call(Object obj, string method) => obj.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(obj, null);
    }
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// The Transform is kept out of components, so GetComponents&lt;Component&gt; omits it,
        /// unlike Unity, which includes it.
        /// </summary>
        public GameObject(string name) { this.name = name; transform = new Transform { gameObject = this }; }
        public Transform transform { get; }
        /// <summary>
        /// Runs setup before Awake; Unity's AddComponent takes no setup and runs Awake before
        /// returning.
        /// </summary>
        public T AddComponent<T>(Action<T> setup = null) where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            setup?.Invoke(component);
            Call(component, "Awake");
            return component;
        }
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponents<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
    }
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public void SetParent(Transform parent) { this.parent = parent; parent.children.Add(this); }
    }
    public class MonoBehaviour : Component { }
}
