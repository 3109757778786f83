// Stand-in for the engine's coroutine types (Coroutine, the yield instructions, AsyncOperation) and
// the part of the frame loop that resumes coroutines and runs Invoke calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal object Waiting;
        internal double ResumeAt;
        internal bool Done;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _until;

        public WaitForSecondsRealtime(float time)
        {
            _until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < _until; }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !_predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return _predicate(); }
        }
    }

    /// <summary>
    /// An operation that finishes over frames: a scene load or an unload of assets.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private bool _allowSceneActivation = true;

        public event Action<AsyncOperation> completed;

        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        public int priority { get; set; }

        public bool allowSceneActivation
        {
            get { return _allowSceneActivation; }
            set { _allowSceneActivation = value; }
        }

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            if (completed != null)
            {
                completed(this);
            }
        }
    }

    public static partial class EngineHost
    {
        private enum Phase
        {
            FixedUpdate,
            Update,
            EndOfFrame
        }

        private sealed class PendingInvoke
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public float Repeat;
        }

        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }

            // Unity logs an error and returns null when the owner's GameObject is inactive. This
            // stub creates the Coroutine anyway, and its first Step sees the inactive object and
            // finishes it at once. The caller therefore gets a Coroutine that is already Done, and
            // nothing is logged.
            var coroutine = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName };
            coroutine.Stack.Push(routine);
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var coroutine in Coroutines.Where(c => c.Owner == (object)owner && match(c)).ToList())
            {
                Finish(coroutine);
            }
        }

        internal static void StopCoroutinesOf(MonoBehaviour owner)
        {
            StopCoroutines(owner, c => true);
            CancelInvokes(owner, null);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            Invokes.Add(new PendingInvoke { Owner = owner, Method = method, Due = Time.time + delay, Repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            Invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return Invokes.Any(i => i.Owner == (object)owner && i.Method == method);
        }

        private static void ClearCoroutines()
        {
            Coroutines.Clear();
            Invokes.Clear();
        }

        private static void RunInvokes()
        {
            foreach (var invoke in Invokes.Where(i => i.Due <= Time.time).ToList())
            {
                if (!Invokes.Contains(invoke))
                {
                    continue;
                }

                if (invoke.Owner == null)
                {
                    Invokes.Remove(invoke);
                    continue;
                }

                if (invoke.Repeat > 0f)
                {
                    invoke.Due += invoke.Repeat;
                }
                else
                {
                    Invokes.Remove(invoke);
                }

                if (!invoke.Owner.isActiveAndEnabled)
                {
                    continue;
                }

                SendMessage(invoke.Owner, invoke.Method);
            }
        }

        /// <summary>Resumes the coroutines waiting on something that is now over, in start order.</summary>
        private static void ResumeCoroutines(Phase phase)
        {
            foreach (var coroutine in Coroutines.ToList())
            {
                if (coroutine.Done || !IsReady(coroutine, phase))
                {
                    continue;
                }

                Step(coroutine);
            }
        }

        private static bool IsReady(Coroutine coroutine, Phase phase)
        {
            var waiting = coroutine.Waiting;
            if (waiting is WaitForEndOfFrame)
            {
                return phase == Phase.EndOfFrame;
            }

            // With one fixed step per frame here, a WaitForFixedUpdate resumes exactly once each
            // frame, right after FixedUpdate, even when Time.timeScale is zero. In Unity it
            // resumes after the next fixed step, and a frame may hold none or several of those.
            if (waiting is WaitForFixedUpdate)
            {
                return phase == Phase.FixedUpdate;
            }

            if (phase != Phase.Update)
            {
                return false;
            }

            if (waiting == null)
            {
                return true;
            }

            if (waiting is WaitForSeconds)
            {
                return Time.time >= coroutine.ResumeAt;
            }

            var other = waiting as Coroutine;
            if (other != null)
            {
                return other.Done;
            }

            var operation = waiting as AsyncOperation;
            if (operation != null)
            {
                return operation.isDone;
            }

            return true;
        }

        /// <summary>
        /// Runs the coroutine to its next yield. A yielded IEnumerator (a CustomYieldInstruction
        /// too) runs nested, as the engine runs it, until it ends.
        /// </summary>
        private static void Step(Coroutine coroutine)
        {
            coroutine.Waiting = null;
            while (coroutine.Stack.Count > 0)
            {
                if (coroutine.Owner == null || !coroutine.Owner.gameObject.activeInHierarchy)
                {
                    Finish(coroutine);
                    return;
                }

                var top = coroutine.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    Finish(coroutine);
                    return;
                }

                // The step may have stopped its own coroutine (StopCoroutine on itself).
                if (coroutine.Done)
                {
                    return;
                }

                if (!more)
                {
                    coroutine.Stack.Pop();
                    continue;
                }

                if (top is CustomYieldInstruction)
                {
                    return;
                }

                var yielded = top.Current;
                var nested = yielded as IEnumerator;
                if (nested != null)
                {
                    coroutine.Stack.Push(nested);
                    if (nested is CustomYieldInstruction)
                    {
                        if (!((CustomYieldInstruction)nested).keepWaiting)
                        {
                            coroutine.Stack.Pop();
                            continue;
                        }

                        return;
                    }

                    continue;
                }

                coroutine.Waiting = yielded;
                var seconds = yielded as WaitForSeconds;
                if (seconds != null)
                {
                    coroutine.ResumeAt = Time.time + seconds.Seconds;
                }

                return;
            }

            Finish(coroutine);
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.Done = true;
            coroutine.Stack.Clear();
            Coroutines.Remove(coroutine);
        }
    }
}
