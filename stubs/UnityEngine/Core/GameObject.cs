// Stand-in for the Unity engine (UnityEngine): GameObject, a named, tagged, activatable holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_active = true;
        internal bool prefab;           // belongs to no scene (Engine.Prefab and its children)
        internal bool dontDestroy;      // set on a root by DontDestroyOnLoad

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.Register(this);
        }

        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            Engine.ActiveChanged(this, was);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Engine.Added(c);
            return c;
        }

        // Includes base classes and interfaces, as Unity's lookup does.
        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        // Calls the method of that name on every component that has one (any access level).
        public void SendMessage(string methodName, object value = null) => Engine.SendMessage(this, methodName, value);

        // Searches the active objects of the loaded scenes (DontDestroyOnLoad ones too), never prefabs.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects) if (go.name == name && Engine.Findable(go)) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects) if (go.tag == tag && Engine.Findable(go)) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.objects) if (go.tag == tag && Engine.Findable(go)) list.Add(go);
            return list.ToArray();
        }
    }
}
