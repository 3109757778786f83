/*
 * Declares an empty class with no fields or methods.
 */
using Scripts.ForceAwarenessInventory;
using UnityEngine;

namespace Scripts.ForceAwareness
{
    public class SetAnimationTriggerOnHolocronOpened
    {
    }
}
