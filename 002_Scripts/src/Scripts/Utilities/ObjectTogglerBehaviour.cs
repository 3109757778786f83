/*
 * Each time the monitor raises Reported, this flips the active state of every listed GameObject,
 * so active ones turn off and inactive ones turn on.
 */
using Attributes;
using ModulePresentationV2;
using System;
using UnityEngine;

namespace Scripts.Utilities
{
    public class ObjectTogglerBehaviour : MonoBehaviour
    {
        [SerializeField, Require]
        private GameObject[] _objectsToToggle;

        [SerializeField, Require]
        private AbstractMonitorBehaviour _monitor;

        private void Start()
        {
            // The subscription starts in Start, so reports raised before then are not seen.
            _monitor.Reported += Monitor_Reported;    
        }

        private void Monitor_Reported(object sender, EventArgs e)
        {
            for(int i = 0; i < _objectsToToggle.Length; i++)
            {
                var gameObject = _objectsToToggle[i];
                gameObject.SetActive(!gameObject.activeSelf);
            }
        }
    }
}
