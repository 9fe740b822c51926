// Stand-in for the Unity engine (UnityEngine): coroutines, Time, Debug, PlayerPrefs, attributes; plain state.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _root;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        private int _frame;
        private float _until;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _root = routine;
            _stack.Push(routine);
        }

        internal bool Ready()
        {
            switch (_wait)
            {
                case WaitForSeconds _:
                    return Time.time >= _until;
                case Coroutine c:
                    return c.Done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return Engine.Frame >= _frame;
            }
        }

        internal void Step()
        {
            while (!Done)
            {
                if (_owner._destroyed)
                {
                    Done = true;
                    return;
                }
                var top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Done = true;
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    Done = _stack.Count == 0;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                _wait = y;
                _frame = Engine.Frame + 1;
                if (y is WaitForSeconds w) _until = Time.time + w._seconds;
                return;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }

        public static float time { get; private set; }

        public static float realtimeSinceStartup { get; private set; }

        /// <summary>
        /// Fixed at 0.02 with no setter here, while Unity's fixedDeltaTime defaults to 0.02 but can
        /// be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            deltaTime = time = realtimeSinceStartup = 0f;
        }
    }

    /// <summary>
    /// This enum lacks Unity's Assert member, so Warning, Log and Exception are 1, 2 and 3 here
    /// instead of Unity's 2, 3 and 4.
    /// </summary>
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);

        public static void LogWarning(object message) => Write(LogType.Warning, message);

        public static void LogError(object message) => Write(LogType.Error, message);

        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));

        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        /// <summary>
        /// Draws nothing here, whereas Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true)
        {
        }

        private static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, message is Exception e ? e.StackTrace : "", type);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, while Unity's PlayerPrefs keep them between
        /// runs.
        /// </summary>
        private static readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue) => _values.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetString(string key, string value) => _values[key] = value;

        internal static void DeleteAll() => _values.Clear();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    // AddComponent adds the required component first when the GameObject lacks it, as Unity does.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;

        public RequireComponent(Type type)
        {
            m_Type0 = type;
        }
    }
}
