// Stand-in for UnityEngine.GameObject: a named node of the one world, with its components, tag and
// active flag. Activating and deactivating send Awake / OnEnable / OnDisable as Unity does.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inWorld;
        internal bool keptOnLoad;
        internal Views.Node view;
        internal string viewPath;
        private bool _activeSelf = true;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, false)
        {
            World.Place(this);
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Transform t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            components.Add(t);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || destroyed)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent == null ? inWorld : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            World.ActivityChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    result.Add(found);
                }
            }
            return result.ToArray();
        }

        /// <summary>Searches this object and its active descendants, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            if (transform.root.gameObject.inWorld ? !activeInHierarchy : !activeSelf)
            {
                return default(T);
            }
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    T found = child.gameObject.GetComponentInChildren<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy)
            {
                World.Awaken(c);
            }
            return c;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in World.AllObjects())
            {
                // Only the whole name is compared. Unity's Find also accepts a path of names
                // separated by '/' and walks down the hierarchy.
                if (go.activeInHierarchy && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in World.AllObjects())
            {
                // Any tag string is accepted, and one that no object carries gives null. Unity
                // throws when the tag is not defined in its tag list.
                if (go.activeInHierarchy && go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }
    }
}
