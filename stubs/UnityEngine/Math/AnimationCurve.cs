// Stand-in for the engine's AnimationCurve and Keyframe: done for real. Between two keys the curve
// is the engine's cubic Hermite spline using the keys' tangents (an infinite tangent holds the
// first value, a step); before the first key and after the last it holds the end values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        private float m_Time;
        private float m_Value;
        private float m_InTangent;
        private float m_OutTangent;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
        }

        public float time
        {
            get { return m_Time; }
        }

        public float value
        {
            get { return m_Value; }
        }

        public float inTangent
        {
            get { return m_InTangent; }
        }

        public float outTangent
        {
            get { return m_OutTangent; }
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        private readonly List<Keyframe> _keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            SetKeys(keys);
        }

        /// <summary>A copy of the keys, in time order.</summary>
        public Keyframe[] keys
        {
            get { return _keys.ToArray(); }
        }

        /// <summary>A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).</summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }

            var tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(
                new Keyframe(timeStart, valueStart, 0f, tangent),
                new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        /// <summary>
        /// Adds a key with smooth tangents (the slope through its neighbours, or towards its only
        /// neighbour at either end) and returns its index; -1 when a key already sits at that time.
        /// The other keys keep their tangents.
        /// </summary>
        public int AddKey(float time, float value)
        {
            var index = 0;
            while (index < _keys.Count && _keys[index].time < time)
            {
                index++;
            }

            if (index < _keys.Count && _keys[index].time == time)
            {
                return -1;
            }

            _keys.Insert(index, new Keyframe(time, value));
            if (_keys.Count < 2)
            {
                return index;
            }

            float slope;
            if (index == 0)
            {
                slope = Slope(_keys[0], _keys[1]);
            }
            else if (index == _keys.Count - 1)
            {
                slope = Slope(_keys[index - 1], _keys[index]);
            }
            else
            {
                slope = 0.5f * Slope(_keys[index - 1], _keys[index]) + 0.5f * Slope(_keys[index], _keys[index + 1]);
            }

            _keys[index] = new Keyframe(time, value, slope, slope);
            return index;
        }

        public float Evaluate(float time)
        {
            var count = _keys.Count;
            if (count == 0)
            {
                return 0f;
            }

            if (time <= _keys[0].time)
            {
                return _keys[0].value;
            }

            if (time >= _keys[count - 1].time)
            {
                return _keys[count - 1].value;
            }

            var next = 1;
            while (_keys[next].time < time)
            {
                next++;
            }

            return Hermite(_keys[next - 1], _keys[next], time);
        }

        private static float Hermite(Keyframe k0, Keyframe k1, float time)
        {
            var dx = k1.time - k0.time;
            if (dx <= 0f)
            {
                return k1.value;
            }

            var m0 = k0.outTangent * dx;
            var m1 = k1.inTangent * dx;
            if (float.IsInfinity(m0) || float.IsInfinity(m1) || float.IsNaN(m0) || float.IsNaN(m1))
            {
                return k0.value;
            }

            var t = (time - k0.time) / dx;
            var t2 = t * t;
            var t3 = t2 * t;
            var a = 2f * t3 - 3f * t2 + 1f;
            var b = t3 - 2f * t2 + t;
            var c = t3 - t2;
            var d = -2f * t3 + 3f * t2;
            return a * k0.value + b * m0 + c * m1 + d * k1.value;
        }

        private static float Slope(Keyframe from, Keyframe to)
        {
            var dx = to.time - from.time;
            return dx != 0f ? (to.value - from.value) / dx : 0f;
        }

        private void SetKeys(Keyframe[] keys)
        {
            // OrderBy is stable, so keys with equal times keep their order.
            _keys.Clear();
            if (keys != null)
            {
                _keys.AddRange(keys.OrderBy(k => k.time));
            }
        }
    }
}
