/*
 * Spins its object about its own Y axis at 30 degrees per second, independent of frame rate.
 */
using Attributes;
using UnityEngine;

namespace Scripts.ForceAwarenessInventory
{
    public class HolocronSpin : MonoBehaviour
    {
        #region Unity Methods

        private void Update()
        {
            transform.Rotate(new Vector3(0.0f, 30, 0.0f) * Time.deltaTime, Space.Self);
        }
        #endregion
    }
}
