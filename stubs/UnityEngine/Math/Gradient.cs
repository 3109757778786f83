// Stand-in for the engine's Gradient, GradientColorKey and GradientAlphaKey: done for real. Colour
// and alpha keys are blended separately and linearly; before the first key and after the last the
// end key holds. A new gradient is opaque white (keys at 0 and 1), as in the engine.
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] _colorKeys =
        {
            new GradientColorKey(Color.white, 0f),
            new GradientColorKey(Color.white, 1f)
        };

        private GradientAlphaKey[] _alphaKeys =
        {
            new GradientAlphaKey(1f, 0f),
            new GradientAlphaKey(1f, 1f)
        };

        /// <summary>A copy of the colour keys in time order; setting sorts them by time.</summary>
        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])_colorKeys.Clone(); }
            set { _colorKeys = (value ?? new GradientColorKey[0]).OrderBy(k => k.time).ToArray(); }
        }

        /// <summary>A copy of the alpha keys in time order; setting sorts them by time.</summary>
        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])_alphaKeys.Clone(); }
            set { _alphaKeys = (value ?? new GradientAlphaKey[0]).OrderBy(k => k.time).ToArray(); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        /// <summary>The colour at time (0..1): rgb from the colour keys, a from the alpha keys.</summary>
        public Color Evaluate(float time)
        {
            var color = Color.white;
            var count = _colorKeys.Length;
            if (count > 0)
            {
                if (time <= _colorKeys[0].time)
                {
                    color = _colorKeys[0].color;
                }
                else if (time >= _colorKeys[count - 1].time)
                {
                    color = _colorKeys[count - 1].color;
                }
                else
                {
                    var next = 1;
                    while (_colorKeys[next].time < time)
                    {
                        next++;
                    }

                    var from = _colorKeys[next - 1];
                    var to = _colorKeys[next];
                    color = Color.Lerp(from.color, to.color, Fraction(from.time, to.time, time));
                }
            }

            var alpha = 1f;
            count = _alphaKeys.Length;
            if (count > 0)
            {
                if (time <= _alphaKeys[0].time)
                {
                    alpha = _alphaKeys[0].alpha;
                }
                else if (time >= _alphaKeys[count - 1].time)
                {
                    alpha = _alphaKeys[count - 1].alpha;
                }
                else
                {
                    var next = 1;
                    while (_alphaKeys[next].time < time)
                    {
                        next++;
                    }

                    var from = _alphaKeys[next - 1];
                    var to = _alphaKeys[next];
                    alpha = Mathf.Lerp(from.alpha, to.alpha, Fraction(from.time, to.time, time));
                }
            }

            return new Color(color.r, color.g, color.b, alpha);
        }

        private static float Fraction(float from, float to, float time)
        {
            return to > from ? (time - from) / (to - from) : 1f;
        }
    }
}
