/*
 * Serializable value bundle of bloom parameters, with three float settings and an integer blur
 * iteration count.
 */
using System;

namespace Effects
{
    [Serializable]
    public struct BloomSettings
    {
        public float Intensity;
        public float Threshold;
        public float BlurSize;
        public int BlurIterations;
    }
}
