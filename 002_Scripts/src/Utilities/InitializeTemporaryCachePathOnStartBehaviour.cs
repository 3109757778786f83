/*
 * Calls TemporaryCachePathUtility.InitializeTemporaryCachePath once, when this component starts.
 */
using UnityEngine;

namespace Utilities
{
    public class InitializeTemporaryCachePathOnStartBehaviour 
        : MonoBehaviour
    {
        private void Start()
        {
            TemporaryCachePathUtility.InitializeTemporaryCachePath();
        }
    }
}
