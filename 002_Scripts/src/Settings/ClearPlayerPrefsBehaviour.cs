/*
 * Wipes all saved player prefs, such as the launch count, rate-prompt flags and progress masks.
 */
using UnityEngine;

namespace Settings
{
    public class ClearPlayerPrefsBehaviour : MonoBehaviour
    {
        public void ClearPlayerPrefs()
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
