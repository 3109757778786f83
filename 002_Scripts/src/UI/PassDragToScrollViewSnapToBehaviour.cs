/*
 * Passes begin-drag, drag and end-drag events received by this object straight to the
 * ScrollViewSnapToBehaviour in _snapTo, so dragging here scrolls that view. Through IDraggable it
 * reports whether multi-touch is allowed, false by default, and a priority, 110 by default.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Attributes;
using UI;

namespace UI {
    public class PassDragToScrollViewSnapToBehaviour : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IDraggable
    {
        [SerializeField]
        private bool _allowMultiTouch = false;
        public bool AllowMultiTouch
        {
            get { return _allowMultiTouch; }
        }

        [Require]
        [SerializeField]
        private ScrollViewSnapToBehaviour _snapTo;

        [SerializeField]
        private int _priority = 110; //110 is just in front of the normal swipable cells in the taught catalogue
        public int Priority
        {
            get { return _priority; }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _snapTo.OnBeginDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            _snapTo.OnDrag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _snapTo.OnEndDrag(eventData);
        }
    }
}
