// Stand-in for the engine's Input: keys, mouse buttons, axes, touches and the gyroscope, all set by
// the host or the tests through EngineHost. A key or button pressed this frame is "down" for one
// frame, a released one "up" for one frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        G = 103,
        R = 114,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }

        public int tapCount { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }

        public Quaternion attitude { get; set; }

        public Vector3 rotationRate { get; set; }

        public Vector3 gravity { get; set; }

        public Vector3 userAcceleration { get; set; }
    }

    /// <summary>Location services, off unless the host turns them on.</summary>
    public class LocationService
    {
        public bool isEnabledByUser
        {
            get { return EngineHost.LocationEnabled; }
        }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();
        private static readonly HashSet<string> ButtonsDown = new HashSet<string>();
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        private static int _inputFrame = -1;

        internal static readonly List<Touch> Touches = new List<Touch>();

        public static Gyroscope gyro { get; private set; }

        public static Vector3 acceleration { get; internal set; }

        public static Vector3 mousePosition { get; internal set; }

        public static bool multiTouchEnabled { get; set; }

        public static int touchCount
        {
            get { return Touches.Count; }
        }

        public static Touch[] touches
        {
            get { return Touches.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            return Touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return Held.Contains(key);
        }

        /// <summary>Keys by their engine names ("up", "escape", "a" …).</summary>
        public static bool GetKey(string name)
        {
            return GetKey(KeyFromName(name));
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Fresh() && Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Fresh() && Up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static bool GetButtonDown(string buttonName)
        {
            // A name never pressed through the host gives false here, whereas Unity throws
            // ArgumentException for a button that is not set up in the Input Manager.
            return Fresh() && ButtonsDown.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis that was never set gives 0 here, whereas Unity throws ArgumentException for
            // an axis that is not set up. A set value comes back as is, without the sensitivity
            // and gravity smoothing that Unity applies to keyboard-driven axes.
            return Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        private static KeyCode KeyFromName(string name)
        {
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "escape": return KeyCode.Escape;
                case "space": return KeyCode.Space;
                // Other names are matched against this enum's member names, ignoring case, so
                // "return" works. A key missing from this short enum throws ArgumentException, and
                // so do Unity's own names such as "mouse 0".
                default: return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
            }
        }

        internal static void Press(KeyCode key)
        {
            Expire();
            Held.Add(key);
            Down.Add(key);
        }

        internal static void Release(KeyCode key)
        {
            Expire();
            Held.Remove(key);
            Up.Add(key);
        }

        internal static void PressButton(string buttonName)
        {
            Expire();
            ButtonsDown.Add(buttonName);
        }

        internal static void SetAxis(string axisName, float value)
        {
            Axes[axisName] = value;
        }

        internal static void ResetInput()
        {
            Held.Clear();
            Down.Clear();
            Up.Clear();
            ButtonsDown.Clear();
            Axes.Clear();
            Touches.Clear();
            gyro = new Gyroscope { attitude = Quaternion.identity };
            acceleration = new Vector3(0f, 0f, -1f);
            mousePosition = Vector3.zero;
            _inputFrame = -1;
            EngineHost.LocationEnabled = false;
        }

        /// <summary>Down and up states belong to the frame after the one in which they were set.</summary>
        private static bool Fresh()
        {
            // A key pressed while Time.frameCount is 5 sets _inputFrame to 5, so GetKeyDown and
            // GetKeyUp read true at frames 5 and 6 and false from 7. Unity reports a press or a
            // release in one frame only.
            return Time.frameCount <= _inputFrame + 1;
        }

        /// <summary>Down and up states set before a frame that has since run are over.</summary>
        private static void Expire()
        {
            if (Time.frameCount > _inputFrame)
            {
                Down.Clear();
                Up.Clear();
                ButtonsDown.Clear();
            }

            _inputFrame = Time.frameCount;
        }
    }

    public static partial class EngineHost
    {
        /// <summary>Presses a key (or KeyCode.Mouse0 + n); GetKeyDown is true in the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.Release(key);
        }

        public static void PressButton(string buttonName)
        {
            Input.PressButton(buttonName);
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.SetAxis(axisName, value);
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        /// <summary>The touches of the frames to come; an empty call lifts every finger.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.Touches.Clear();
            Input.Touches.AddRange(touches);
        }

        public static void SetGyroAttitude(Quaternion attitude)
        {
            Input.gyro.attitude = attitude;
        }

        internal static bool LocationEnabled;

        public static void SetLocationServicesEnabled(bool enabled)
        {
            LocationEnabled = enabled;
        }

        public static void SetAcceleration(Vector3 acceleration)
        {
            Input.acceleration = acceleration;
        }
    }
}
