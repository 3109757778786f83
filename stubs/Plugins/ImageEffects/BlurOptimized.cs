// Stand-in for the standard-assets image effect BlurOptimized (a camera blur). Nothing is drawn;
// the app only switches it on and off.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
    }
}
