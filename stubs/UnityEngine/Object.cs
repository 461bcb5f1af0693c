// Stand-in for the engine's object model: objects, components and game objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return (bool)a || (bool)b ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : ReferenceEquals(other, null) && !this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original)
        {
            return EngineHost.Instantiate(original);
        }

        /// <summary>
        /// Removing a component happens at once here, while Unity waits until the end of the
        /// current frame; a Transform is left in place silently, whereas Unity refuses it with a
        /// logged error.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                EngineHost.DestroyObject(go);
            else if (obj is Component c && c)
                c.gameObject.RemoveComponent(c);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            if (go)
                go.transform.root.gameObject.keepOnLoad = true;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

        /// <summary>
        /// Walks up through every parent whether or not it is active, unlike Unity's default, which
        /// passes over inactive game objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (value && this is MonoBehaviour mb && owner.activeInHierarchy && !EngineHost.Suppressed)
                    EngineHost.Enable(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool prefab;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            EngineHost.AddRoot(this);
        }

        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public bool activeInHierarchy
        {
            get
            {
                if (!this || !activeSelf)
                    return false;
                var parent = transform.parent;
                return parent == null ? !prefab : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            var wasActive = activeInHierarchy;
            activeSelf = value;
            if (!value && wasActive)
                EngineHost.StopInactiveRoutines();
            else if (value && activeInHierarchy && !EngineHost.Suppressed)
                EngineHost.Activate(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.owner = this;
            if (component is Transform t)
            {
                var old = transform;
                transform = t;
                if (old != null)
                {
                    t.CopyPlace(old);
                    components[components.IndexOf(old)] = t;
                    old.destroyed = true;
                    return t;
                }
            }
            components.Add(component);
            if (component is MonoBehaviour mb && activeInHierarchy && !EngineHost.Suppressed)
                EngineHost.Awaken(mb);
            return component;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Transform)
                return;
            components.Remove(c);
            c.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeSelf)
                return;
            found.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children.ToArray())
                Collect(child.gameObject, found);
        }

        public static GameObject Find(string name)
        {
            return EngineHost.AllActive().FirstOrDefault(go => go.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return EngineHost.AllActive().FirstOrDefault(go => go.tag == tag);
        }
    }
}
