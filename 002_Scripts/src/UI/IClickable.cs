using UnityEngine.EventSystems;

namespace UI
{
    /// <summary>
    /// A touchable that takes pointer down, up and click events from the event system.
    /// </summary>
    public interface IClickable : IEventSystemHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, ITouchable
    {
    }
}
