// Stand-in for the standard-assets image effect BloomOptimized (camera bloom). Nothing is drawn;
// it holds the settings the app copies onto it.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour
    {
        /// <summary>Brightness above which pixels bloom.</summary>
        public float threshold = 0.25f;

        /// <summary>Strength of the added glow.</summary>
        public float intensity = 0.75f;

        /// <summary>Spread of the glow.</summary>
        public float blurSize = 1f;

        /// <summary>Number of blur passes.</summary>
        public int blurIterations = 1;
    }
}
