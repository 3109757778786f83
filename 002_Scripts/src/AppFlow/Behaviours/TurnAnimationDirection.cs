/*
 * Two-value enumeration naming a right or left turn animation direction.
 */
namespace AppFlow.Behaviours
{
    public enum TurnAnimationDirection
    {
        Right,
        Left
    }
}
