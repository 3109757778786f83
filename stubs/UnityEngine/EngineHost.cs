// Not part of the real engine: the stand-in's own host-facing class. The host program and the tests
// use it to run frames, reset all engine state between tests and read the log. Time is simulated:
// every frame advances the clocks by FrameStep, so runs are repeatable.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Seconds of simulated time per frame (also the fixed time step).</summary>
        public const float FrameStep = 0.02f;

        /// <summary>When true, every log entry is also written to the console.</summary>
        public static bool EchoLog = true;

        internal static readonly List<GameObject> GameObjects = new List<GameObject>();

        private static readonly List<KeyValuePair<LogType, string>> LogEntries = new List<KeyValuePair<LogType, string>>();
        private static readonly List<KeyValuePair<Object, float>> PendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> Messages = new Dictionary<string, MethodInfo>();

        private static int _mainThreadId = Thread.CurrentThread.ManagedThreadId;

        /// <summary>Everything logged through Debug since the last reset, with its type.</summary>
        public static IList<KeyValuePair<LogType, string>> Log
        {
            get { lock (LogEntries) { return LogEntries.ToList(); } }
        }

        /// <summary>
        /// Destroys every object (calling OnDisable and OnDestroy as on quit), then clears the clocks
        /// and the log.
        /// </summary>
        public static void Reset()
        {
            _mainThreadId = Thread.CurrentThread.ManagedThreadId;
            foreach (var gameObject in GameObjects.ToArray())
            {
                if (gameObject != null && gameObject.transform.parent == null)
                {
                    gameObject.DestroyNow();
                }
            }

            GameObjects.Clear();
            PendingDestroys.Clear();
            ClearCoroutines();
            ResetScenes();
            ResetApplication();
            ComponentsHost.Reset();
            Time.ResetClocks();
            lock (LogEntries)
            {
                LogEntries.Clear();
            }
        }

        /// <summary>
        /// One frame in the engine's order: clocks, pending scene loads, Start for new behaviours,
        /// FixedUpdate and the physics step, Update, Invoke calls, coroutines, animators, LateUpdate,
        /// OnGUI, end-of-frame coroutines, then the destroys that fell due.
        /// </summary>
        public static void RunFrame()
        {
            Time.Advance(FrameStep);
            ProcessSceneLoads();
            CallStarts();
            // FixedUpdate is sent exactly once per frame here, whatever Time.fixedDeltaTime is,
            // and it is sent even when Time.timeScale is zero, since only the physics step is
            // skipped. Unity calls FixedUpdate zero or more times per frame to keep pace with
            // fixed time, and not at all while timeScale is zero.
            CallOnEach("FixedUpdate");
            if (Time.timeScale > 0f)
            {
                ComponentsHost.FixedStep(Time.fixedDeltaTime);
            }

            ResumeCoroutines(Phase.FixedUpdate);
            CallOnEach("Update");
            RunInvokes();
            ResumeCoroutines(Phase.Update);
            ComponentsHost.AnimationStep(Time.deltaTime);
            CallOnEach("LateUpdate");
            CallOnEach("OnGUI");
            ResumeCoroutines(Phase.EndOfFrame);
            // Destroys, including those with no delay, only take effect here, after the
            // end-of-frame coroutines. Those coroutines therefore still see an object destroyed
            // earlier in the frame. Unity finishes such a Destroy before rendering, which comes
            // ahead of its end-of-frame coroutines.
            ProcessDestroys();
        }

        public static void RunFrames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        /// <summary>
        /// Runs frames until the condition holds, pausing a millisecond of real time per frame so that
        /// native threads can answer. Returns false when the real-time limit passed first.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, float realSecondsLimit = 5f)
        {
            var deadline = DateTime.UtcNow.AddSeconds(realSecondsLimit);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                {
                    return false;
                }

                RunFrame();
                Thread.Sleep(1);
            }

            return true;
        }

        internal static bool IsMainThread
        {
            get { return Thread.CurrentThread.ManagedThreadId == _mainThreadId; }
        }

        internal static void AddLog(LogType type, string message)
        {
            lock (LogEntries)
            {
                LogEntries.Add(new KeyValuePair<LogType, string>(type, message));
            }

            if (EchoLog)
            {
                Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            }
        }

        internal static void Register(GameObject gameObject)
        {
            GameObjects.Add(gameObject);
            gameObject.Scene = LoadingScene ?? ActiveSceneData;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            obj.IsMarkedForDestroy = true;
            PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        /// <summary>Awake (once), then OnEnable when the component is an enabled behaviour.</summary>
        internal static void Activate(Component component)
        {
            if (DeferActivation(component))
            {
                return;
            }

            if (!component.Awoken)
            {
                component.Awoken = true;
                SendMessage(component, "Awake");
            }

            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.enabled && !component.IsDestroyed && !component.EnableCalled && component.gameObject.activeInHierarchy)
            {
                component.EnableCalled = true;
                SendMessage(component, "OnEnable");
            }
        }

        internal static void Deactivate(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && !behaviour.gameObject.activeInHierarchy)
            {
                StopCoroutinesOf(behaviour);
            }

            if (component.EnableCalled)
            {
                component.EnableCalled = false;
                SendMessage(component, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (behaviour.enabled)
            {
                Activate(behaviour);
            }
            else
            {
                Deactivate(behaviour);
            }
        }

        internal static void ActiveChanged(GameObject gameObject, bool nowActive)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }

            foreach (var component in gameObject.Components.ToArray())
            {
                if (nowActive)
                {
                    Activate(component);
                }
                else
                {
                    Deactivate(component);
                }
            }

            foreach (var child in gameObject.transform.Children.ToArray())
            {
                ActiveChanged(child.gameObject, nowActive);
            }
        }

        internal static void DestroyGameObject(GameObject gameObject)
        {
            foreach (var component in gameObject.Components.ToArray())
            {
                Deactivate(component);
            }

            foreach (var child in gameObject.transform.Children.ToArray())
            {
                child.gameObject.DestroyNow();
            }

            foreach (var component in gameObject.Components.ToArray())
            {
                if (component.Awoken)
                {
                    SendMessage(component, "OnDestroy");
                }

                component.IsDestroyed = true;
            }

            foreach (var behaviour in gameObject.Components.OfType<MonoBehaviour>())
            {
                StopCoroutinesOf(behaviour);
            }

            gameObject.transform.DetachFromParent();
            gameObject.IsDestroyed = true;
            GameObjects.Remove(gameObject);
        }

        internal static void DestroyComponent(Component component)
        {
            Deactivate(component);
            if (component.Awoken)
            {
                SendMessage(component, "OnDestroy");
            }

            component.gameObject.Components.Remove(component);
            component.IsDestroyed = true;
            if (component is MonoBehaviour)
            {
                StopCoroutinesOf((MonoBehaviour)component);
            }
        }

        /// <summary>
        /// Calls a message method by name, private ones and those of base classes included, the way
        /// the engine does. An exception is logged, as the engine does, and the frame goes on.
        /// </summary>
        internal static bool SendMessage(Component component, string message, params object[] args)
        {
            var method = FindMessage(component.GetType(), message, args.Length);
            if (method == null)
            {
                return false;
            }

            try
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
            }

            return true;
        }

        private static MethodInfo FindMessage(Type type, string message, int argumentCount)
        {
            var key = type.AssemblyQualifiedName + "|" + message + "|" + argumentCount;
            MethodInfo method;
            if (Messages.TryGetValue(key, out method))
            {
                return method;
            }

            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var current = type; method == null && current != null && current != typeof(MonoBehaviour); current = current.BaseType)
            {
                method = current.GetMethods(flags).FirstOrDefault(m => m.Name == message && (m.GetParameters().Length == argumentCount || m.GetParameters().Length == 0));
            }

            Messages[key] = method;
            return method;
        }

        private static IEnumerable<Behaviour> LiveBehaviours()
        {
            return GameObjects.ToArray()
                .Where(g => g.activeInHierarchy)
                .SelectMany(g => g.Components.ToArray())
                .OfType<Behaviour>()
                .Where(b => b.enabled && b.Awoken)
                .ToList();
        }

        private static void CallStarts()
        {
            bool startedAny;
            do
            {
                startedAny = false;
                foreach (var behaviour in LiveBehaviours())
                {
                    if (behaviour.Started || behaviour.IsDestroyed || !behaviour.isActiveAndEnabled)
                    {
                        continue;
                    }

                    behaviour.Started = true;
                    startedAny = true;
                    SendMessage(behaviour, "Start");
                }
            }
            while (startedAny);
        }

        private static void CallOnEach(string message)
        {
            foreach (var behaviour in LiveBehaviours())
            {
                if (behaviour.Started && !behaviour.IsDestroyed && behaviour.isActiveAndEnabled)
                {
                    SendMessage(behaviour, message);
                }
            }
        }

        private static void ProcessDestroys()
        {
            var due = PendingDestroys.Where(p => p.Value <= Time.time).ToList();
            foreach (var pair in due)
            {
                PendingDestroys.Remove(pair);
                if (!pair.Key.IsDestroyed)
                {
                    pair.Key.DestroyNow();
                }
            }
        }
    }
}
