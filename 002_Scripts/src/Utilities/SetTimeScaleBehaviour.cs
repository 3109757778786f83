/*
 * Exposes a public method that writes a given value to Unity's global Time.timeScale.
 */
using UnityEngine;

namespace Utilities
{
    public class SetTimeScaleBehaviour : MonoBehaviour
    {
        public void SetTimeScale( float timeScale )
        {
            Time.timeScale = timeScale;
        }
    }
}
