// Stand-in for UnityEngine.Object: the base of every engine object, with Unity's rule that a
// destroyed object compares equal to null (only a scene load destroys objects here), and the
// static FindObjectOfType / Instantiate helpers.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : ReferenceEquals(other, null) && IsNull(this);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return IsNull(this) ? "null" : name + " (" + GetType().Name + ")";
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.keptOnLoad = true;
            }
        }

        /// <summary>The first active component of type T in the world.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in World.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                T found = go.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Builds a fresh copy of a prefab (a view loaded with Resources.Load) in the world.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null || source.view == null)
            {
                throw new NotSupportedException("Instantiate needs a prefab loaded with Resources.Load");
            }
            GameObject copy = Views.Build(source.view, source.viewPath);
            copy.name = source.name + "(Clone)";
            World.Place(copy);
            if (original is GameObject)
            {
                return copy as T;
            }
            return copy.GetComponent(original.GetType()) as T;
        }
    }
}
