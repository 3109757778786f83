// Stand-in for the engine's scene management. A scene is what the host registered under its name
// with EngineHost.RegisterScene: a builder that creates the scene's objects. Loads happen at the
// start of the next frame as in the engine; async loads stop at 0.9 while allowSceneActivation is
// false.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal readonly EngineHost.SceneData Data;

        internal Scene(EngineHost.SceneData data)
        {
            Data = data;
        }

        public string name
        {
            get { return Data == null ? null : Data.Name; }
        }

        public int buildIndex
        {
            get { return Data == null ? -1 : Data.BuildIndex; }
        }

        public bool isLoaded
        {
            get { return Data != null && Data.IsLoaded; }
        }

        public int handle
        {
            get { return Data == null ? 0 : Data.Handle; }
        }

        public bool IsValid()
        {
            return Data != null;
        }

        /// <summary>
        /// Unity throws an ArgumentException when the scene isn't loaded. This stub returns an
        /// array instead, which is empty for an invalid scene and for a queued scene that is not
        /// built yet.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            var data = Data;
            return EngineHost.GameObjects.Where(g => g.Scene == data && g.transform.parent == null).ToArray();
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.Data == b.Data;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.Data != b.Data;
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other).Data == Data;
        }

        public override int GetHashCode()
        {
            return handle;
        }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount
        {
            get { return EngineHost.LoadedScenes.Count; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(EngineHost.ActiveSceneData);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return false;
            }

            EngineHost.SetActive(scene.Data);
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(EngineHost.LoadedScenes[index]);
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(EngineHost.LoadedScenes.FirstOrDefault(s => s.Name == name));
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            EngineHost.QueueLoad(sceneName, -1, mode, null);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            EngineHost.QueueLoad(null, sceneBuildIndex, mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation();
            return EngineHost.QueueLoad(sceneName, -1, mode, operation) ? operation : null;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation();
            return EngineHost.QueueLoad(null, sceneBuildIndex, mode, operation) ? operation : null;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            return UnloadSceneAsync(new Scene(EngineHost.LoadedScenes.FirstOrDefault(s => s.BuildIndex == sceneBuildIndex)));
        }

        /// <summary>
        /// Unloading here happens at once: the objects are destroyed, sceneUnloaded is raised and
        /// the operation is already complete before the call returns, while Unity unloads over
        /// later frames. Unity also refuses to unload the last loaded scene, but this stub unloads
        /// it too.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return null;
            }

            var operation = new AsyncOperation();
            EngineHost.Unload(scene.Data);
            operation.Complete();
            return operation;
        }

        [Obsolete("Use UnloadSceneAsync")]
        public static bool UnloadScene(string sceneName)
        {
            return UnloadSceneAsync(sceneName) != null;
        }

        [Obsolete("Use UnloadSceneAsync")]
        public static bool UnloadScene(int sceneBuildIndex)
        {
            return UnloadSceneAsync(sceneBuildIndex) != null;
        }

        [Obsolete("Use UnloadSceneAsync")]
        public static bool UnloadScene(Scene scene)
        {
            return UnloadSceneAsync(scene) != null;
        }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded != null)
            {
                sceneLoaded(scene, mode);
            }
        }

        internal static void RaiseUnloaded(Scene scene)
        {
            if (sceneUnloaded != null)
            {
                sceneUnloaded(scene);
            }
        }

        internal static void RaiseActiveChanged(Scene previous, Scene next)
        {
            if (activeSceneChanged != null)
            {
                activeSceneChanged(previous, next);
            }
        }

        internal static void ClearListeners()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal sealed class SceneData
        {
            public string Name;
            public int BuildIndex;
            public int Handle;
            public bool IsLoaded;
        }

        private sealed class PendingLoad
        {
            public string Name;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
            public SceneData Scene;
        }

        internal static readonly List<SceneData> LoadedScenes = new List<SceneData>();

        private static readonly List<KeyValuePair<string, Action>> SceneBuilders = new List<KeyValuePair<string, Action>>();
        private static readonly List<PendingLoad> PendingLoads = new List<PendingLoad>();
        private static readonly List<Component> DeferredActivations = new List<Component>();
        private static readonly SceneData AssetScene = new SceneData { Name = "Assets", BuildIndex = -1, Handle = -2, IsLoaded = true };
        private static readonly SceneData DontDestroyOnLoadScene = new SceneData { Name = "DontDestroyOnLoad", BuildIndex = -1, Handle = -1, IsLoaded = true };
        private static int _nextSceneHandle = 1;
        private static int _deferDepth;

        internal static SceneData ActiveSceneData;
        internal static SceneData LoadingScene;

        /// <summary>
        /// Registers the builder of a scene: it creates the scene's objects and sets their fields.
        /// The order of registration gives the build index.
        /// </summary>
        public static void RegisterScene(string name, Action builder)
        {
            SceneBuilders.RemoveAll(b => b.Key == name);
            SceneBuilders.Add(new KeyValuePair<string, Action>(name, builder));
        }

        /// <summary>
        /// A prefab: a game object that is an asset, in no scene and never active itself, for
        /// Instantiate to copy. Its children are made by parenting objects to it.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.IsAsset = true;
            prefab.Scene = AssetScene;
            return prefab;
        }

        /// <summary>
        /// Creates objects as a scene load does: Awake and OnEnable run once the build returns, so
        /// the fields it sets are in place when they run, and serialized fields left null get what
        /// scene data would give them.
        /// </summary>
        public static void BuildObjects(Action build)
        {
            _deferDepth++;
            try
            {
                build();
            }
            finally
            {
                _deferDepth--;
            }

            if (_deferDepth == 0)
            {
                var deferred = DeferredActivations.ToList();
                DeferredActivations.Clear();
                foreach (var component in deferred)
                {
                    Object.FillSerializedDefaults(component);
                }

                foreach (var component in deferred)
                {
                    if (!component.IsDestroyed && component.gameObject.activeInHierarchy)
                    {
                        Activate(component);
                    }
                }
            }
        }

        internal static bool DeferActivation(Component component)
        {
            if (_deferDepth == 0)
            {
                return false;
            }

            if (!DeferredActivations.Contains(component))
            {
                DeferredActivations.Add(component);
            }

            return true;
        }

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            foreach (var gameObject in root.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject))
            {
                gameObject.Scene = DontDestroyOnLoadScene;
            }
        }

        internal static void ParentChanged(GameObject gameObject)
        {
            var parent = gameObject.transform.parent;
            if (parent != null)
            {
                foreach (var child in gameObject.GetComponentsInChildren<Transform>(true))
                {
                    child.gameObject.Scene = parent.gameObject.Scene;
                }
            }
        }

        internal static void SetActive(SceneData scene)
        {
            var previous = ActiveSceneData;
            ActiveSceneData = scene;
            if (previous != scene)
            {
                SceneManager.RaiseActiveChanged(new Scene(previous), new Scene(scene));
            }
        }

        internal static bool QueueLoad(string name, int buildIndex, LoadSceneMode mode, AsyncOperation operation)
        {
            if (name == null && buildIndex >= 0 && buildIndex < SceneBuilders.Count)
            {
                name = SceneBuilders[buildIndex].Key;
            }

            // Only the exact registered name matches here, while Unity's LoadScene also accepts a
            // scene's path.
            if (name == null || SceneBuilders.All(b => b.Key != name))
            {
                Debug.LogError("Scene '" + (name ?? buildIndex.ToString()) + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return false;
            }

            // As in the engine, the scene is in the scene list (not loaded yet) from the call on.
            var scene = new SceneData { Name = name, BuildIndex = SceneBuilders.FindIndex(b => b.Key == name), Handle = _nextSceneHandle++ };
            LoadedScenes.Add(scene);
            PendingLoads.Add(new PendingLoad { Name = name, Mode = mode, Operation = operation, Scene = scene });
            return true;
        }

        internal static void Unload(SceneData scene)
        {
            foreach (var root in GameObjects.Where(g => g.Scene == scene && g.transform.parent == null).ToList())
            {
                root.DestroyNow();
            }

            scene.IsLoaded = false;
            LoadedScenes.Remove(scene);
            SceneManager.RaiseUnloaded(new Scene(scene));
            if (ActiveSceneData == scene && LoadedScenes.Any(s => s.IsLoaded))
            {
                SetActive(LoadedScenes.First(s => s.IsLoaded));
            }
        }

        private static void ResetScenes()
        {
            LoadedScenes.Clear();
            SceneBuilders.Clear();
            PendingLoads.Clear();
            DeferredActivations.Clear();
            _deferDepth = 0;
            SceneManager.ClearListeners();
            ActiveSceneData = new SceneData { Name = string.Empty, BuildIndex = -1, Handle = _nextSceneHandle++, IsLoaded = true };
            LoadedScenes.Add(ActiveSceneData);
            LoadingScene = null;
        }

        /// <summary>
        /// Async loads creep to 0.9 over a few frames and wait there for allowSceneActivation; a
        /// plain load happens in the frame after the call.
        /// </summary>
        private static void ProcessSceneLoads()
        {
            foreach (var load in PendingLoads.ToList())
            {
                var operation = load.Operation;
                if (operation != null)
                {
                    // Each processed frame adds 0.3 here, whatever the scene holds, while Unity's
                    // progress follows the actual loading. So an async load goes 0, 0.3, 0.6, 0.9,
                    // and with allowSceneActivation set it loads on the fourth processed frame.
                    if (operation.progress < 0.9f)
                    {
                        operation.progress = Mathf.Min(0.9f, operation.progress + 0.3f);
                        continue;
                    }

                    if (!operation.allowSceneActivation)
                    {
                        continue;
                    }
                }

                PendingLoads.Remove(load);
                LoadNow(load);
            }
        }

        private static void LoadNow(PendingLoad load)
        {
            if (load.Mode == LoadSceneMode.Single)
            {
                foreach (var scene in LoadedScenes.Where(s => s.IsLoaded).ToList())
                {
                    Unload(scene);
                }
            }

            Time.MarkLevelLoad();
            var loaded = load.Scene;
            loaded.IsLoaded = true;
            var builder = SceneBuilders.First(b => b.Key == load.Name).Value;
            var previousLoading = LoadingScene;
            LoadingScene = loaded;
            try
            {
                BuildObjects(builder);
            }
            finally
            {
                LoadingScene = previousLoading;
            }

            if (load.Mode == LoadSceneMode.Single)
            {
                SetActive(loaded);
            }

            SceneManager.RaiseLoaded(new Scene(loaded), load.Mode);
            if (load.Operation != null)
            {
                load.Operation.Complete();
            }
        }
    }
}
