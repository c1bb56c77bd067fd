// Stand-in for Unity's 2D physics as the scripts use it: box colliders as triggers. Each frame, the
// pairs of enabled colliders on active objects whose world boxes start or stop overlapping get
// OnTriggerEnter2D / OnTriggerExit2D on the MonoBehaviours of both objects.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual bool Overlaps(Collider2D other)
        {
            // Only box colliders ever overlap in this stub, so any other Collider2D kind never
            // touches anything, unlike Unity, which also tests circle, polygon and other
            // colliders.
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        private void Box(out Vector3 center, out Vector3 half)
        {
            Vector3 scale = transform.lossyScale;
            center = transform.position + Vector3.Scale(scale, offset);
            // The box ignores the transform's rotation and is always axis-aligned here, unlike
            // Unity, where a collider turns with its transform.
            half = new Vector3(Mathf.Abs(size.x * scale.x) / 2, Mathf.Abs(size.y * scale.y) / 2, 0);
        }

        internal override bool Overlaps(Collider2D other)
        {
            if (!(other is BoxCollider2D box))
            {
                return false;
            }
            Box(out Vector3 a, out Vector3 ha);
            box.Box(out Vector3 b, out Vector3 hb);
            return Mathf.Abs(a.x - b.x) < ha.x + hb.x && Mathf.Abs(a.y - b.y) < ha.y + hb.y;
        }
    }

    internal static class Physics2D
    {
        private static readonly List<KeyValuePair<Collider2D, Collider2D>> touching = new List<KeyValuePair<Collider2D, Collider2D>>();

        internal static void Reset()
        {
            touching.Clear();
        }

        internal static void Step()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in World.AllObjects())
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider2D collider && collider.isActiveAndEnabled)
                    {
                        colliders.Add(collider);
                    }
                }
            }
            List<KeyValuePair<Collider2D, Collider2D>> now = new List<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Any two enabled box colliders on different objects trigger each other here,
                    // with no isTrigger flag, Rigidbody2D or layer check, while Unity sends
                    // trigger messages only when one collider is a trigger and a Rigidbody2D is
                    // involved.
                    if (colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
                    {
                        now.Add(new KeyValuePair<Collider2D, Collider2D>(colliders[i], colliders[j]));
                    }
                }
            }
            foreach (KeyValuePair<Collider2D, Collider2D> pair in new List<KeyValuePair<Collider2D, Collider2D>>(touching))
            {
                if (!Contains(now, pair))
                {
                    touching.Remove(pair);
                    Tell(pair.Key, pair.Value, "OnTriggerExit2D");
                }
            }
            foreach (KeyValuePair<Collider2D, Collider2D> pair in now)
            {
                if (!Contains(touching, pair))
                {
                    touching.Add(pair);
                    Tell(pair.Key, pair.Value, "OnTriggerEnter2D");
                }
            }
        }

        private static bool Contains(List<KeyValuePair<Collider2D, Collider2D>> list, KeyValuePair<Collider2D, Collider2D> pair)
        {
            foreach (KeyValuePair<Collider2D, Collider2D> p in list)
            {
                if (ReferenceEquals(p.Key, pair.Key) && ReferenceEquals(p.Value, pair.Value))
                {
                    return true;
                }
            }
            return false;
        }

        private static void Tell(Collider2D a, Collider2D b, string message)
        {
            Tell(a.gameObject, b, message);
            Tell(b.gameObject, a, message);
        }

        private static void Tell(GameObject go, Collider2D other, string message)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Component c in new List<Component>(go.components))
            {
                if (c is MonoBehaviour)
                {
                    World.Send(c, message, other);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public string path { get; internal set; }
    }

    /// <summary>The active scene is the one loaded last; loading destroys the roots not kept by DontDestroyOnLoad.</summary>
    public static class SceneManager
    {
        private static Scene active;

        internal static void Reset()
        {
            active = new Scene { name = "", path = "" };
        }

        internal static void Activate(string scene)
        {
            active = Make(scene);
        }

        private static Scene Make(string scene)
        {
            if (scene.EndsWith(".unity"))
            {
                string name = scene.Substring(scene.LastIndexOf('/') + 1);
                return new Scene { name = name.Substring(0, name.Length - 6), path = scene };
            }
            return new Scene { name = scene, path = "Assets/Scenes/" + scene + ".unity" };
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName)
        {
            StandIn.World.RequestScene(sceneName);
        }
    }
}
