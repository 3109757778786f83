// Stand-in for the engine's Application, Screen, SystemLanguage and RuntimePlatform. The host and
// the tests set the platform, the language, the paths and pause/focus through EngineHost; opened
// URLs are recorded there instead of opening a browser.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return EngineHost.Platform; }
        }

        public static bool isEditor
        {
            get
            {
                var current = EngineHost.Platform;
                return current == RuntimePlatform.OSXEditor || current == RuntimePlatform.WindowsEditor || current == RuntimePlatform.LinuxEditor;
            }
        }

        public static bool isPlaying
        {
            // Always true, even with the platform set to an editor; in Unity it is false in the
            // editor outside Play mode.
            get { return true; }
        }

        public static bool isShowingSplashScreen
        {
            // Always false: this stub shows no splash screen, whereas Unity reports true while one
            // is on screen.
            get { return false; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return EngineHost.Language; }
        }

        public static string dataPath
        {
            get { return EngineHost.DataPath; }
        }

        public static string streamingAssetsPath
        {
            // Always a plain folder under dataPath, even with the platform set to Android, where
            // Unity instead gives a jar:file location inside the APK that File cannot open.
            get { return Path.Combine(EngineHost.DataPath, "StreamingAssets"); }
        }

        /// <summary>The folder exists, as on a device.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.PersistentDataPath);
                return EngineHost.PersistentDataPath;
            }
        }

        public static string temporaryCachePath
        {
            get { return Path.Combine(EngineHost.PersistentDataPath, "cache"); }
        }

        public static string bundleIdentifier
        {
            get { return EngineHost.Identifier; }
        }

        public static string identifier
        {
            get { return EngineHost.Identifier; }
        }

        public static string version
        {
            get { return EngineHost.Version; }
        }

        /// <summary>
        /// Only stored: nothing here paces frames by it, and it starts at 0, where Unity's default
        /// is -1.
        /// </summary>
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Only stored: pause and focus messages come only from EngineHost.SetPaused and SetFocus,
        /// whatever this is set to.
        /// </summary>
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrlList.Add(url);
        }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
        }

        public static void Quit()
        {
            // Unity ignores Quit in the editor; here it marks QuitRequested and broadcasts
            // OnApplicationQuit whatever platform is set.
            EngineHost.Quit();
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize
        {
            get { return EngineHost.SystemMemory; }
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return EngineHost.ScreenWidth; }
        }

        public static int height
        {
            get { return EngineHost.ScreenHeight; }
        }

        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static partial class EngineHost
    {
        internal static readonly List<string> OpenedUrlList = new List<string>();

        internal static RuntimePlatform Platform;
        internal static SystemLanguage Language;
        internal static string DataPath = FindDataPath();
        internal static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "engine-stand-in-" + Environment.ProcessId, "persistent");
        internal static string Identifier;
        internal static string Version;
        internal static int ScreenWidth;
        internal static int SystemMemory;
        internal static bool? DebugBuild;
        internal static int ScreenHeight;

        /// <summary>The URLs the app asked to open, in order.</summary>
        public static IList<string> OpenedUrls
        {
            get { return OpenedUrlList.ToList(); }
        }

        /// <summary>True once the app called Application.Quit.</summary>
        public static bool QuitRequested { get; private set; }

        public static void SetPlatform(RuntimePlatform platform)
        {
            Platform = platform;
        }

        public static void SetSystemLanguage(SystemLanguage language)
        {
            Language = language;
        }

        /// <summary>The device's memory in megabytes (SystemInfo.systemMemorySize).</summary>
        public static void SetSystemMemory(int megabytes)
        {
            SystemMemory = megabytes;
        }

        /// <summary>Whether this runs as a development build (Debug.isDebugBuild).</summary>
        public static void SetDebugBuild(bool debugBuild)
        {
            DebugBuild = debugBuild;
        }

        public static void SetScreenSize(int width, int height)
        {
            ScreenWidth = width;
            ScreenHeight = height;
        }

        /// <summary>
        /// The project's Assets folder (Resources and StreamingAssets are read below it) and the
        /// folder persistentDataPath points at.
        /// </summary>
        public static void SetPaths(string dataPath, string persistentDataPath)
        {
            DataPath = dataPath;
            PersistentDataPath = persistentDataPath;
        }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour, as the engine does.</summary>
        public static void SetPaused(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        public static void SetFocus(bool focused)
        {
            Broadcast("OnApplicationFocus", focused);
        }

        /// <summary>Sends OnApplicationQuit, then destroys every object as the engine does on exit.</summary>
        public static void Quit()
        {
            QuitRequested = true;
            Broadcast("OnApplicationQuit");
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (var component in GameObjects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.Components.ToArray()))
            {
                if (component is MonoBehaviour && !component.IsDestroyed)
                {
                    SendMessage(component, message, args);
                }
            }
        }

        private static void ResetApplication()
        {
            OpenedUrlList.Clear();
            Platform = RuntimePlatform.OSXEditor;
            Language = SystemLanguage.English;
            Identifier = "com.example.bandapp";
            Version = "1.0";
            ScreenWidth = 1080;
            ScreenHeight = 1920;
            SystemMemory = 4096;
            DebugBuild = null;
            QuitRequested = false;
            PlayerPrefs.Clear();
            Input.ResetInput();
            Resources.Clear();
            AndroidCallList.Clear();
            AndroidCallDetailList.Clear();
            ClearUrlMap();
        }

        /// <summary>The Assets folder of the checkout that holds the running binaries.</summary>
        private static string FindDataPath()
        {
            for (var folder = new DirectoryInfo(AppContext.BaseDirectory); folder != null; folder = folder.Parent)
            {
                var assets = Path.Combine(folder.FullName, "Assets");
                if (Directory.Exists(assets))
                {
                    return assets;
                }
            }

            return Path.Combine(AppContext.BaseDirectory, "Assets");
        }
    }
}
