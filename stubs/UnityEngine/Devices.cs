// Stand-ins for the parts of Unity that drive devices and rendering. They hold plain values and do
// no rendering or sound: the camera, the canvas, Animation, and an AudioSource that records what it
// was asked to play.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Animation : Behaviour
    {
        public bool Play()
        {
            return true;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Records the clip, volume, loop and mute it was asked to play with; plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

    }
}
