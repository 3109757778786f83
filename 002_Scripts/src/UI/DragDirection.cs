/*
 * Three drag directions; None is 0 and the default.
 */
namespace UI
{
    public enum DragDirection
    {
        None,
        Positive,
        Negative
    }
}
