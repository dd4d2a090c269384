// Stand-in for UnityEngine.GameObject: a named object with a Transform, components, tag, layer and
// active state; components are found by class or interface, in children and parents too.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal bool isAsset;
        bool selfActive = true;
        Transform ownTransform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, null)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            ownTransform = rect ? new RectTransform() : new Transform();
            ownTransform.Attach(this);
            this.components.Add(ownTransform);
            Host.Register(this);
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (t != typeof(RectTransform) && t != typeof(Transform))
                    {
                        AddComponent(t);
                    }
                }
            }
        }

        // Used by the cloner: no registration, no components.
        internal GameObject(string name, bool rect, bool register)
        {
            this.name = name;
            ownTransform = rect ? new RectTransform() : new Transform();
            ownTransform.Attach(this);
            components.Add(ownTransform);
            if (register)
            {
                Host.Register(this);
            }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !selfActive)
                {
                    return false;
                }
                Transform p = ownTransform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        internal bool InScene
        {
            get { return !ownTransform.root.gameObject.isAsset && !destroyed; }
        }

        public void SetActive(bool value)
        {
            if (value == selfActive)
            {
                return;
            }
            bool was = activeInHierarchy;
            selfActive = value;
            bool now = activeInHierarchy;
            if (InScene && was != now)
            {
                if (now)
                {
                    Host.Activate(this);
                }
                else
                {
                    Host.Deactivate(this);
                }
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(ownTransform is RectTransform))
            {
                ReplaceTransform(new RectTransform());
                return ownTransform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Cloner.FillEmptyFields(c);
            c.Attach(this);
            components.Add(c);
            if (InScene && activeInHierarchy)
            {
                Host.ComponentAdded(c);
            }
            return c;
        }

        void ReplaceTransform(Transform t)
        {
            Transform old = ownTransform;
            t.Attach(this);
            t.CopyFrom(old);
            components[components.IndexOf(old)] = t;
            ownTransform = t;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return default(T);
            }
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            for (int i = 0; i < ownTransform.childCount; i++)
            {
                T found = ownTransform.GetChild(i).gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            list.AddRange(GetComponents<T>());
            for (int i = 0; i < ownTransform.childCount; i++)
            {
                ownTransform.GetChild(i).gameObject.CollectInChildren(list, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b && !c.destroyed)
                {
                    Host.Send(b, methodName, value);
                }
            }
        }

        // Finds an active object by name, or by a path of names from a root ("Canvas/Panel").
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Host.SceneObjects())
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!name.StartsWith("/") || t.parent == null))
                {
                    return go;
                }
            }
            return null;
        }
    }
}
