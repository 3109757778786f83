/*
 * On Awake, deactivates every listed GameObject when DeviceHelpers judges the device not powerful;
 * otherwise the objects are left as they are.
 */
using GraphicsUtilities;
using UnityEngine;

public class SetGameObjectInactiveIfSlowDeviceBehaviour 
    : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _objects;

    private void Awake()
    {
        if(!DeviceHelpers.IsDevicePowerful())
        {
            foreach(GameObject go in _objects)
            {
                go.SetActive(false);
            }
        }
    }
}
