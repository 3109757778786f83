/*
 * In Awake, destroys the assigned Object when DeviceHelpers reports that the device is not
 * powerful.
 */
using UnityEngine;
using GraphicsUtilities;

namespace Utilities
{
    public class DestroyObjectIfSlowDeviceBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Object _object;

        void Awake()
        {
            if( !DeviceHelpers.IsDevicePowerful() )
            {
                Destroy(_object);
            }
        }
    }
}
