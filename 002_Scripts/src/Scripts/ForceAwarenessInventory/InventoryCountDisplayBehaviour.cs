/*
 * Switches on the first count dots in _dots, with count capped at 10. Nothing here turns dots off,
 * so dots that are already active stay on.
 */
using Attributes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Scripts.ForceAwarenessInventory
{
    public class InventoryCountDisplayBehaviour : MonoBehaviour
    {
        [SerializeField, Require] private List<Image> _dots;
        public void SetDotCount(int count)
        {
            if(count > 10)
            {
                count = 10;
            }
            for (int i = 0; i < count; i++)
            {
                _dots[i].gameObject.SetActive(true);
            }
        }
    }
}
