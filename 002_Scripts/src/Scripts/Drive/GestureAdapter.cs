/*
 * Declares a class with no fields, properties or methods.
 */
using Scripts.Gestures.Behaviours;
using Settings;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class GestureAdapter
    {
    }
}
