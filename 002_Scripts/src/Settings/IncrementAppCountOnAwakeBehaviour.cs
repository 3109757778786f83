/*
 * Adds one to the stored launch count each time this component wakes, so a first launch reads 0
 * and stores 1.
 */
using Attributes;
using Scripts.RateMeDialog;
using UnityEngine;

namespace Settings
{
    public class IncrementAppCountOnAwakeBehaviour : MonoBehaviour
    {
        [SerializeField]
        private LaunchCountProviderBehaviour _appCountSettings;

        private void Awake()
        {
            _appCountSettings.LaunchCount++;
        }
    }
}
