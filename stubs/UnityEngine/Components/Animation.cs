// Stand-in for the engine's animation types: AnimationClip (curves that really pose a transform when
// sampled), RuntimeAnimatorController (a state machine that the host describes through
// ComponentsHost: states, transitions on triggers, bools or exit time, state machine behaviours),
// Animator (parameters by name and hash, Play, the current state, transitions run each frame with
// OnStateEnter/OnStateExit sent to the behaviours), AnimatorStateInfo and StateMachineBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Poses transforms from clip curves and runs a single-layer animator state machine. Each
    /// frame, StepAll advances every live Animator once. A step starts a transition whose trigger,
    /// bool or exit-time condition holds, or finishes a timed one. The old state's exit and the new
    /// state's enter go to this animator's own copies of the controller's behaviours.
    /// </summary>
    public class AnimationClip : Object
    {
        private readonly List<ClipCurve> _curves = new List<ClipCurve>();

        public AnimationClip()
        {
            name = string.Empty;
        }

        public bool legacy { get; set; }

        /// <summary>The time of the last key of any curve.</summary>
        public float length
        {
            get
            {
                var end = 0f;
                foreach (var curve in _curves)
                {
                    var keys = curve.Curve.keys;
                    if (keys.Length > 0)
                    {
                        end = Math.Max(end, keys[keys.Length - 1].time);
                    }
                }

                return end;
            }
        }

        /// <summary>
        /// Sets (or, with a null curve, removes) the curve of one property of a component found at
        /// the path below the animated object. Transform's localPosition, localRotation and
        /// localScale components (.x .y .z .w) are the properties this stand-in can pose.
        /// </summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            _curves.RemoveAll(c => c.Path == relativePath && c.Type == type && c.Property == propertyName);
            if (curve != null)
            {
                _curves.Add(new ClipCurve { Path = relativePath ?? string.Empty, Type = type, Property = propertyName, Curve = curve });
            }
        }

        /// <summary>Poses the object (and its children named by the curves' paths) at the time.</summary>
        public void SampleAnimation(GameObject go, float time)
        {
            if (go == null)
            {
                return;
            }

            foreach (var group in _curves.GroupBy(c => c.Path))
            {
                var target = group.Key.Length == 0 ? go.transform : go.transform.Find(group.Key);
                if (target == null)
                {
                    continue;
                }

                var position = target.localPosition;
                var rotation = target.localRotation;
                var scale = target.localScale;
                bool movesPosition = false, movesRotation = false, movesScale = false;
                // Only Transform curves on localPosition, localRotation and localScale pose
                // anything in this stub, unlike Unity, whose SampleAnimation also applies curves
                // on other components' properties.
                foreach (var curve in group.Where(c => typeof(Transform).IsAssignableFrom(c.Type)))
                {
                    var value = curve.Curve.Evaluate(time);
                    var property = curve.Property.StartsWith("m_", StringComparison.Ordinal) ? curve.Property.Substring(2) : curve.Property;
                    var dot = property.LastIndexOf('.');
                    if (dot < 0)
                    {
                        continue;
                    }

                    var field = property.Substring(0, dot);
                    var axis = property.Substring(dot + 1);
                    if (string.Equals(field, "localPosition", StringComparison.OrdinalIgnoreCase))
                    {
                        position = SetAxis(position, axis, value);
                        movesPosition = true;
                    }
                    else if (string.Equals(field, "localRotation", StringComparison.OrdinalIgnoreCase))
                    {
                        rotation = SetAxis(rotation, axis, value);
                        movesRotation = true;
                    }
                    else if (string.Equals(field, "localScale", StringComparison.OrdinalIgnoreCase))
                    {
                        scale = SetAxis(scale, axis, value);
                        movesScale = true;
                    }
                }

                if (movesPosition)
                {
                    target.localPosition = position;
                }

                if (movesRotation)
                {
                    target.localRotation = Normalized(rotation);
                }

                if (movesScale)
                {
                    target.localScale = scale;
                }
            }
        }

        private static Vector3 SetAxis(Vector3 v, string axis, float value)
        {
            switch (axis)
            {
                case "x": v.x = value; break;
                case "y": v.y = value; break;
                case "z": v.z = value; break;
            }

            return v;
        }

        private static Quaternion SetAxis(Quaternion q, string axis, float value)
        {
            switch (axis)
            {
                case "x": q.x = value; break;
                case "y": q.y = value; break;
                case "z": q.z = value; break;
                case "w": q.w = value; break;
            }

            return q;
        }

        private static Quaternion Normalized(Quaternion q)
        {
            var length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return length < 1e-6f ? Quaternion.identity : new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        private sealed class ClipCurve
        {
            public string Path;
            public Type Type;
            public string Property;
            public AnimationCurve Curve;
        }
    }

    /// <summary>
    /// An animator controller: its states, transitions and behaviours. The engine builds these in
    /// the editor; here the host describes them through ComponentsHost.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimatorStateDefinition> States = new List<AnimatorStateDefinition>();
        internal readonly List<AnimatorTransitionDefinition> Transitions = new List<AnimatorTransitionDefinition>();
        internal readonly List<KeyValuePair<string, StateMachineBehaviour>> Behaviours = new List<KeyValuePair<string, StateMachineBehaviour>>();

        protected RuntimeAnimatorController()
        {
        }

        internal static RuntimeAnimatorController Create(string controllerName)
        {
            return new RuntimeAnimatorController { name = controllerName ?? string.Empty };
        }

        internal AnimatorStateDefinition FindState(string stateName)
        {
            return States.FirstOrDefault(s => s.Name == stateName);
        }
    }

    internal sealed class AnimatorStateDefinition
    {
        public string Name;
        public float Length;
    }

    internal enum AnimatorConditionKind
    {
        Trigger,
        Bool,
        ExitTime
    }

    internal sealed class AnimatorTransitionDefinition
    {
        /// <summary>Null for a transition from any state.</summary>
        public string From;
        public string To;
        public AnimatorConditionKind Kind;
        public string Parameter;
        public bool BoolValue;
        public float ExitTime;
        public float Duration;
    }

    public struct AnimatorStateInfo
    {
        private readonly int m_Name;
        private readonly int m_Path;
        private readonly float m_NormalizedTime;
        private readonly float m_Length;

        internal AnimatorStateInfo(int shortNameHash, int fullPathHash, float normalizedTime, float length)
        {
            m_Name = shortNameHash;
            m_Path = fullPathHash;
            m_NormalizedTime = normalizedTime;
            m_Length = length;
        }

        public int shortNameHash
        {
            get { return m_Name; }
        }

        public int fullPathHash
        {
            get { return m_Path; }
        }

        /// <summary>Whole loops done plus the share of the current one.</summary>
        internal float normalizedTime
        {
            // This property is internal here, unlike Unity, where AnimatorStateInfo.normalizedTime
            // is public.
            get { return m_NormalizedTime; }
        }

        /// <summary>The state's length in seconds.</summary>
        public float length
        {
            get { return m_Length; }
        }

        /// <summary>True for the state's short name or its full path ("Base Layer.Name").</summary>
        public bool IsName(string name)
        {
            var hash = Animator.StringToHash(name);
            return hash == m_Name || hash == m_Path;
        }
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public sealed class Animator : Behaviour
    {
        private const string LayerPrefix = "Base Layer.";

        private static readonly uint[] CrcTable = BuildCrcTable();

        private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        private readonly HashSet<int> _triggers = new HashSet<int>();
        private readonly Dictionary<int, float> _layerWeights = new Dictionary<int, float>();

        private RuntimeAnimatorController _controller;

        // Run-time state, not copied by Instantiate: the behaviour copies, the current state's name
        // (empty before the first) and seconds spent in it, and a transition under way.
        [NonSerialized] private List<KeyValuePair<string, StateMachineBehaviour>> _behaviours;
        [NonSerialized] private bool _stopped;
        [NonSerialized] private string _state = string.Empty;
        [NonSerialized] private float _stateTime;
        [NonSerialized] private AnimatorTransitionDefinition _transition;
        [NonSerialized] private float _transitionTime;
        [NonSerialized] private float _nextStateTime;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set
            {
                if (_controller == value)
                {
                    return;
                }

                _controller = value;
                _behaviours = null;
                Rewind();
            }
        }

        /// <summary>The engine's hash of a name: the CRC-32 of its text.</summary>
        public static int StringToHash(string name)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in System.Text.Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }

            return unchecked((int)(crc ^ 0xFFFFFFFFu));
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            _triggers.Add(id);
        }

        public void ResetTrigger(string name)
        {
            ResetTrigger(StringToHash(name));
        }

        public void ResetTrigger(int id)
        {
            _triggers.Remove(id);
        }

        public void SetBool(string name, bool value)
        {
            _bools[StringToHash(name)] = value;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            // The weight is stored, but Step never reads it, so nothing is blended by layer weight
            // here, unlike Unity, which weighs each layer's pose by it.
            _layerWeights[layerIndex] = weight;
        }

        /// <summary>
        /// Switches to the state at once (no transition), starting at the normalized time given;
        /// the behaviours hear the old state's exit and the new state's enter.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // The layer argument is ignored, because this stub keeps a single state for the whole
            // animator rather than one per layer as Unity does.
            _stopped = false;
            var definition = _controller != null ? _controller.FindState(stateName) : null;
            var length = definition != null ? definition.Length : 0f;
            var start = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * length;
            if (definition == null && _controller != null && _controller.States.Count > 0)
            {
                Debug.LogWarning("Animator.Play: State could not be found: " + stateName);
                return;
            }

            _transition = null;
            if (_state == stateName)
            {
                _stateTime = start;
                return;
            }

            ChangeState(stateName, start);
        }

        /// <summary>Halts the state machine where it is until the next Play.</summary>
        public void Stop()
        {
            _stopped = true;
        }

        public bool IsInTransition(int layerIndex)
        {
            // The layer index is ignored here, and the answer always concerns the one modelled
            // layer, unlike Unity, which tracks transitions per layer.
            return _transition != null;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // Again the layer index is ignored, so every index reports the same single state,
            // unlike Unity, which keeps a state for each layer.
            return InfoFor(_state, _stateTime);
        }

        /// <summary>This animator's copies of its controller's behaviours of the type.</summary>
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            return Behaviours().Select(b => b.Value).OfType<T>().ToArray();
        }

        /// <summary>
        /// One animation step for every enabled animator on an active object, after Update: the
        /// default state is entered on the first step, transitions whose conditions hold start
        /// (using up their trigger), timed transitions run to their end, and the behaviours hear
        /// each enter and exit. An animator that comes back after being off starts over.
        /// </summary>
        internal static void StepAll(float deltaTime, HashSet<Animator> wasLive)
        {
            var live = EngineHost.GameObjects.ToArray()
                .Where(g => g != null && g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Animator>())
                .Where(a => a.enabled)
                .ToList();
            foreach (var animator in wasLive.ToList())
            {
                if (!live.Contains(animator))
                {
                    wasLive.Remove(animator);
                    if (animator != null)
                    {
                        animator.Rewind();
                    }
                }
            }

            foreach (var animator in live)
            {
                wasLive.Add(animator);
                animator.Step(deltaTime);
            }
        }

        private void Step(float deltaTime)
        {
            if (_controller == null || _controller.States.Count == 0 || _stopped)
            {
                return;
            }

            if (_state.Length == 0)
            {
                ChangeState(_controller.States[0].Name, 0f);
                return;
            }

            var dt = deltaTime;
            if (_transition != null)
            {
                _stateTime += dt;
                _nextStateTime += dt;
                _transitionTime += dt;
                if (_transitionTime >= _transition.Duration)
                {
                    var from = _state;
                    var fromTime = _stateTime;
                    _state = _transition.To;
                    _stateTime = _nextStateTime;
                    _transition = null;
                    Notify(from, fromTime, false);
                }

                return;
            }

            _stateTime += dt;
            var next = _controller.Transitions.FirstOrDefault(t => (t.From == null || t.From == _state) && t.To != _state && Holds(t))
                ?? _controller.Transitions.FirstOrDefault(t => t.From == _state && t.To == _state && Holds(t));
            if (next == null)
            {
                return;
            }

            if (next.Kind == AnimatorConditionKind.Trigger)
            {
                _triggers.Remove(StringToHash(next.Parameter));
            }

            if (next.Duration <= 0f)
            {
                ChangeState(next.To, 0f);
                return;
            }

            _transition = next;
            _transitionTime = 0f;
            _nextStateTime = 0f;
            Notify(next.To, 0f, true);
        }

        private bool Holds(AnimatorTransitionDefinition transition)
        {
            switch (transition.Kind)
            {
                case AnimatorConditionKind.Trigger:
                    return _triggers.Contains(StringToHash(transition.Parameter));
                case AnimatorConditionKind.Bool:
                    bool value;
                    _bools.TryGetValue(StringToHash(transition.Parameter), out value);
                    return value == transition.BoolValue;
                default:
                    return InfoFor(_state, _stateTime).normalizedTime >= transition.ExitTime;
            }
        }

        private void ChangeState(string stateName, float time)
        {
            var from = _state;
            var fromTime = _stateTime;
            _state = stateName ?? string.Empty;
            _stateTime = time;
            if (from.Length > 0)
            {
                Notify(from, fromTime, false);
            }

            Notify(_state, time, true);
        }

        private void Notify(string stateName, float time, bool enter)
        {
            var info = InfoFor(stateName, time);
            foreach (var pair in Behaviours())
            {
                if (pair.Key != null && pair.Key != stateName)
                {
                    continue;
                }

                try
                {
                    if (enter)
                    {
                        // The layer index passed to the behaviours is always 0 in this stub.
                        pair.Value.OnStateEnter(this, info, 0);
                    }
                    else
                    {
                        pair.Value.OnStateExit(this, info, 0);
                    }
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        private AnimatorStateInfo InfoFor(string stateName, float time)
        {
            if (stateName.Length == 0)
            {
                return new AnimatorStateInfo(0, 0, 0f, 0f);
            }

            var definition = _controller != null ? _controller.FindState(stateName) : null;
            var length = definition != null ? definition.Length : 0f;
            var normalized = length > 0f ? time / length : 0f;
            return new AnimatorStateInfo(StringToHash(stateName), StringToHash(LayerPrefix + stateName), normalized, length);
        }

        /// <summary>Back to before the first state, parameters cleared, as the engine rebinds.</summary>
        private void Rewind()
        {
            _state = string.Empty;
            _stateTime = 0f;
            _transition = null;
            _stopped = false;
            _bools.Clear();
            _triggers.Clear();
        }

        private List<KeyValuePair<string, StateMachineBehaviour>> Behaviours()
        {
            if (_behaviours == null)
            {
                _behaviours = _controller == null
                    ? new List<KeyValuePair<string, StateMachineBehaviour>>()
                    : _controller.Behaviours
                        .Select(b => new KeyValuePair<string, StateMachineBehaviour>(b.Key, (StateMachineBehaviour)b.Value.CloneAsset()))
                        .ToList();
            }

            return _behaviours;
        }

        private static uint[] BuildCrcTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                var c = i;
                for (var k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }

                table[i] = c;
            }

            return table;
        }
    }
}
