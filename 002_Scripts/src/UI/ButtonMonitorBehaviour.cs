/*
 * Turns clicks on the attached Button into a Reported event, and exposes the serialized _priority
 * value as Priority.
 */
using ModulePresentationV2;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [RequireComponent(typeof (Button))]
    public class ButtonMonitorBehaviour : AbstractMonitorBehaviour, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IClickable, ITouchable
    {
        #region public

        /// <summary>
        /// The pointer up and down handlers are empty, and only the click callback reports.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
        }

        public void OnPointerDown(PointerEventData eventData)
        {
        }

        public int Priority
        {
            get { return _priority; }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click on a non-interactable button is ignored, so disabling the button also stops
            // the report.
            if (_button.IsInteractable())
            {
                OnReported(System.EventArgs.Empty);
            }
        }

        #endregion

        #region non-public

        [SerializeField]
        private int _priority;

        private Button _button;

        private void Awake()
        {
            _button = GetComponent<Button>();
        }

        #endregion
    }
}
