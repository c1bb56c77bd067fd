// Stand-ins for Unity's runtime services: Time (a fixed step, not the wall clock), Input (as the
// host's input module sets it for the frame), Debug (lines on standard output), Application,
// coroutine yield instructions and the attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeExact;
        private static int frames;

        public static float deltaTime
        {
            get { return Engine.FrameTime; }
        }

        public static float realtimeSinceStartup
        {
            // Counts the simulated seconds of the fixed steps, so after 3 frames with a FrameTime
            // of 0.02 it reads 0.06, unlike Unity, which reports real elapsed time.
            get { return (float)timeExact; }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        internal static void Reset()
        {
            timeExact = 0;
            frames = 0;
        }

        internal static void BeginFrame()
        {
            frames++;
            timeExact += Engine.FrameTime;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        Home = 278,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool mouseDown;
        private static bool mouseUp;
        private static Vector3 pointer;

        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition
        {
            get { return pointer; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button (0) is tracked here, so every other button always reads false,
            // unlike Unity, which reports the right and middle buttons too.
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        internal static void SetPointer(Vector2 position, bool down, bool up)
        {
            pointer = position;
            mouseDown |= down;
            mouseUp |= up;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = false;
            mouseUp = false;
        }

        internal static void Reset()
        {
            EndFrame();
            pointer = Vector3.zero;
            multiTouchEnabled = true;
        }
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception,
    }

    public static class Debug
    {
        private static void Write(LogType type, string message, string stackTrace = "")
        {
            string prefix = type == LogType.Log ? "" : type + ": ";
            Console.Out.WriteLine(prefix + message);
            Application.Report(message, stackTrace, type);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message) { Write(LogType.Log, Text(message)); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message)); }
        public static void LogError(object message) { Write(LogType.Error, Text(message)); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }
    }

    public enum RuntimePlatform
    {
        Android = 11,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>The player this game was built for.</summary>
        public static RuntimePlatform platform
        {
            // Always Android here, whatever the host, unlike Unity, which reports the platform the
            // player is actually running on.
            get { return RuntimePlatform.Android; }
        }

        /// <summary>Sends OnApplicationQuit at the end of the frame and ends the frame loop.</summary>
        public static void Quit()
        {
            World.RequestQuit();
        }

        internal static void Report(string message, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed numbers here, unlike Unity, which reports the device's real screen width and
        /// density.
        /// </summary>
        public static int width { get { return 1920; } }
        public static float dpi { get { return 160f; } }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Stand-in device"; }
        }

        public static string deviceUniqueIdentifier
        {
            get { return "standin-" + Environment.MachineName.ToLowerInvariant(); }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal Coroutine waitFor;
        internal double resumeAt = -1;
        internal int resumeAfterFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
