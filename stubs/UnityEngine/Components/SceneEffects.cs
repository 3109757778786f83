// Stand-in for the engine's lights, projectors, occlusion portals, scene-wide render settings, the
// immediate-mode GUI (labels and buttons are recorded for the host, nothing is drawn), Graphics, GL
// and Handheld. All of them only keep state.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public float intensity { get; set; } = 1f;
    }

    public sealed class Projector : Behaviour
    {
        public Material material { get; set; }
    }

    public sealed class OcclusionPortal : Component
    {
        public bool open { get; set; } = true;
    }

    /// <summary>The scene's fog and lighting values; ComponentsHost.Reset puts back the defaults.</summary>
    public static class RenderSettings
    {
        public static Color fogColor { get; set; }

        public static float fogDensity { get; set; }

        internal static void Reset()
        {
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogDensity = 0.01f;
        }

        static RenderSettings()
        {
            Reset();
        }
    }

    public sealed class GUIStyle
    {
        public int fontSize { get; set; }

        public Vector2 contentOffset { get; set; }

        public bool richText { get; set; }
    }

    /// <summary>What an OnGUI pass showed; read through ComponentsHost.</summary>
    internal static class GuiRecord
    {
        internal static readonly List<string> Labels = new List<string>();
        internal static readonly List<string> PendingClicks = new List<string>();

        private static int _frame = -1;

        internal static void Label(string text)
        {
            if (_frame != Time.frameCount)
            {
                _frame = Time.frameCount;
                Labels.Clear();
            }

            Labels.Add(text);
        }

        /// <summary>True once for each click the host made on a button with this text.</summary>
        internal static bool Button(string text)
        {
            Label(text);
            return PendingClicks.Remove(text);
        }

        internal static void Reset()
        {
            Labels.Clear();
            PendingClicks.Clear();
            _frame = -1;
        }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
            GuiRecord.Label(text);
        }
    }

    public static class GUILayout
    {
        public static void Label(string text)
        {
            GuiRecord.Label(text);
        }

        public static void Label(string text, GUIStyle style)
        {
            GuiRecord.Label(text);
        }

        public static bool Button(string text)
        {
            return GuiRecord.Button(text);
        }
    }

    public static class Graphics
    {
        /// <summary>Nothing is drawn: the copy through the material is only counted.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            ComponentsHost.BlitCount++;
        }
    }

    public static class GL
    {
        /// <summary>There is no render state to forget.</summary>
        public static void InvalidateState()
        {
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            ComponentsHost.VibrationCount++;
        }
    }
}
