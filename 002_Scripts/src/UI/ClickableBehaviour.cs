using System;
using ModulePresentationV2;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Object that contains a button to use with UI management.
    /// </summary>
    public class ClickableBehaviour : AbstractMonitorBehaviour, IClickable {

        /// <summary>
        /// Button to use with EventSystem.
        /// </summary>
        [SerializeField]
        private Button _button;

        /// <summary>
        /// The priority to give to the Button in the EventSytem.
        /// </summary>
        [SerializeField]
        private int _priority = 150;

        /// <summary>
        /// Gets the Unity Button object.
        /// </summary>
        public Button Button
        {
            get { return _button; }
        }

        /// <summary>
        /// Gets or sets the priority of the object in the EventSystem.
        /// </summary>
        public int Priority
        {
            get
            {
                return _priority;
            }

            set
            {
                _priority = value;
            }
        }

        #region IClickable Callbacks

        /// <summary>
        /// Callback for the Unity OnClick method.
        /// </summary>
        /// <param name="eventData">Data associated with the event.</param>
        public void OnPointerClick(PointerEventData eventData)
        {
            // Forwards the click to the Button first so its own handling runs, then raises
            // Reported for monitor listeners.
            _button.OnPointerClick(eventData);
            OnReported(EventArgs.Empty);
        }

        /// <summary>
        /// Callback for the Unity pointer up event.
        /// </summary>
        /// <param name="eventData">Data associated with the event.</param>
        public void OnPointerUp(PointerEventData eventData)
        {
            // Only the click raises Reported. Up and down are passed to the Button without
            // reporting.
            _button.OnPointerUp(eventData);
        }

        /// <summary>
        /// Callback for the Unity pointer down event.
        /// </summary>
        /// <param name="eventData">Data associated with the event.</param>
        public void OnPointerDown(PointerEventData eventData)
        {
            _button.OnPointerDown(eventData);
        }
        #endregion
    }
}
