/*
 * Gives touch targets a Priority, and draggable ones Unity's begin-drag, drag and end-drag
 * handlers plus AllowMultiTouch.
 */
using UnityEngine.EventSystems;

namespace UI
{
    public interface ITouchable
    {
        int Priority { get; }
    }

    public interface IDraggable : IEventSystemHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, ITouchable
    {
        bool AllowMultiTouch { get; }
    }
}
