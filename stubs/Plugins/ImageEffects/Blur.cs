// Stand-in for the standard-assets image effect Blur (a camera blur). Nothing is drawn; the app
// only switches it on.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour
    {
    }
}
