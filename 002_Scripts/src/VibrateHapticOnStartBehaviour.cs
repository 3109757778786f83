/*
 * Triggers a single device vibration when this component starts.
 */
using UnityEngine;
using Utilities;

public class VibrateHapticOnStartBehaviour : MonoBehaviour
{
    void Start()
    {
        Handheld.Vibrate();
    }
}
