// Stand-in for the engine's Random: done for real with the engine's generator (xorshift128 seeded
// like InitState). Unlike the engine, which seeds from the clock, it starts from a fixed seed so
// runs repeat; InitState reseeds it.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private const int DefaultSeed = 0;

        private static uint _x;
        private static uint _y;
        private static uint _z;
        private static uint _w;

        static Random()
        {
            InitState(DefaultSeed);
        }

        public static void InitState(int seed)
        {
            _x = (uint)seed;
            _y = _x * 1812433253u + 1u;
            _z = _y * 1812433253u + 1u;
            _w = _z * 1812433253u + 1u;
        }

        /// <summary>A random float in 0..1, both ends included.</summary>
        public static float value
        {
            get { return (Next() & 0x7FFFFF) / 8388607f; }
        }

        /// <summary>A random point on the surface of the unit sphere.</summary>
        public static Vector3 onUnitSphere
        {
            get
            {
                var z = Range(-1f, 1f);
                var angle = Range(0f, 2f * Mathf.PI);
                var radius = (float)Math.Sqrt(1f - z * z);
                return new Vector3(radius * (float)Math.Cos(angle), radius * (float)Math.Sin(angle), z);
            }
        }

        /// <summary>A random float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>
        /// A random int from min (included) to max (excluded); min when they are equal. With max
        /// below min the result lies above max, up to min included.
        /// </summary>
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return (int)(min + Next() % (long)((long)max - min));
            }

            if (min > max)
            {
                return (int)(min - Next() % (long)((long)min - max));
            }

            return min;
        }

        private static uint Next()
        {
            var t = _x ^ (_x << 11);
            _x = _y;
            _y = _z;
            _z = _w;
            _w = _w ^ (_w >> 19) ^ t ^ (t >> 8);
            return _w;
        }
    }
}
