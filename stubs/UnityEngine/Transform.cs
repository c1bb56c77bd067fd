// Stand-in for UnityEngine.Transform and RectTransform: parent and child order, local position,
// rotation and scale. The world position composes the parents' positions and scales; rotation is
// kept but not composed.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 TransformPoint(Vector3 local)
        {
            // Maps a local point by the parents' offset and scale only, so under a rotated parent
            // the result differs from Unity's, which also applies the rotation.
            return position + Vector3.Scale(lossyScale, local);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 scale = lossyScale;
            Vector3 offset = world - position;
            return new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
        }

        private static float Divide(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == _parent)
            {
                return;
            }
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null)
            {
                _parent.children.Remove(this);
            }
            else
            {
                World.RemoveRoot(gameObject);
            }
            _parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                World.AddRoot(gameObject);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                Vector3 parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            World.ActivityChanged(gameObject, wasActive);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A child by name, or a descendant by a path such as "a/b".</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null)
            {
                // A root transform keeps its place here, unlike Unity, which also orders root
                // objects within the scene.
                return;
            }
            _parent.children.Remove(this);
            index = Mathf.Clamp(index, 0, _parent.children.Count);
            _parent.children.Insert(index, this);
        }

        public void SetAsLastSibling()
        {
            if (_parent != null)
            {
                SetSiblingIndex(_parent.children.Count);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        internal RectTransform()
        {
        }
    }
}
