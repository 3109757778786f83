/*
 * Declares small input, physics-event, comparison and operation enums, plus a serializer
 * member-selection enum; each uses implicit values starting at 0, so its first member is the
 * default.
 */
namespace ParadoxNotion
{
    public enum ButtonKeys
    {
        Left,
        Right,
        Middle
    }

    public enum CollisionTypes
    {
        CollisionEnter,
        CollisionExit,
        CollisionStay
    }

    public enum CompactStatus
    {
        Failure,
        Success
    }

    public enum CompareMethod
    {
        /// <summary>
        /// EqualTo is 0, so an unset CompareMethod holds EqualTo.
        /// </summary>
        EqualTo,
        GreaterThan,
        LessThan,
        GreaterOrEqualTo,
        LessOrEqualTo
    }

    public enum MouseClickEvent
    {
        MouseDown,
        MouseUp
    }

    public enum MouseInteractionTypes
    {
        MouseEnter,
        MouseExit,
        MouseOver
    }

    public enum OperationMethod
    {
        Set,
        Add,
        Subtract,
        Multiply,
        Divide
    }

    public enum PlayDirections
    {
        Forward,
        Backward,
        Toggle
    }

    public enum PressTypes
    {
        Down,
        Up,
        Pressed
    }

    public enum TriggerTypes
    {
        TriggerEnter,
        TriggerExit,
        TriggerStay
    }
}

namespace ParadoxNotion.Serialization.FullSerializer
{
    public enum fsMemberSerialization
    {
        /// <summary>
        /// OptIn is 0 and is the default; the member named Default is 2, not the zero value.
        /// </summary>
        OptIn,
        OptOut,
        Default
    }
}
