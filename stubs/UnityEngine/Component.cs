// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour. A MonoBehaviour's messages
// (Awake, OnEnable, Start, Update, ...) are found by name and sent by the frame loop in World.
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject == null ? null : gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject == null ? base.name : gameObject.name; }
            set
            {
                if (gameObject == null)
                {
                    base.name = value;
                }
                else
                {
                    gameObject.name = value;
                }
            }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool awoken;
        internal bool enableSent;
        internal bool started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                World.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && gameObject != null && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return World.StartCoroutine(this, routine);
        }

        /// <summary>Calls the named method of this behaviour after the given game time.</summary>
        public void Invoke(string methodName, float time)
        {
            World.Invoke(this, methodName, time);
        }

        /// <summary>Drops this behaviour's pending calls of the named method.</summary>
        public void CancelInvoke(string methodName)
        {
            World.CancelInvoke(this, methodName);
        }
    }
}
