/*
 * Clamps a value into the range [low, high]. Example: Clamp(12, 0, 10) gives 10.
 */
using System;

namespace Sytavan.Util
{
    public static class MathUtils
    {
        public static T Clamp<T>(T src, T low, T high) where T : IComparable
        {
            return src.CompareTo(low) < 0 ? low : src.CompareTo(high) > 0 ? high : src;
        }
    }
}
