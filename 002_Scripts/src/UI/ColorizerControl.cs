using System;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Controls whether or not the UI is active, and should be colorized.
    /// </summary>
    public class ColorizerControl : MonoBehaviour
    {
        public class UIActiveEventArgs : EventArgs
        {
            public UIActiveEventArgs(bool active)
            {
                Active = active;
            }

            public bool Active { get; private set; }
        }

        #region Events

        /// <summary>
        /// Broadcasts that the state of the UI is active.
        /// </summary>
        public event EventHandler<UIActiveEventArgs> OnUIActiveStateChanged;

        #endregion

        #region Fields
        /// <summary>
        /// Indicates whether or not the UI is active.
        /// </summary>
        public bool IsUIActive { get; private set; }

        #endregion

        #region MonoBehaviour Events

        /// <summary>
        /// Evaluates to see if the UI should be activated.
        /// </summary>
        private void Update()
        {
            // The down and up checks are mutually exclusive within a frame. If both occur in the
            // same frame, only the down is seen and IsUIActive stays true until a later up.
            if (Input.GetMouseButtonDown(0))
            {
                IsUIActive = true;
                // The null check avoids calling an event with no subscribers.
                if (OnUIActiveStateChanged != null)
                {
                    OnUIActiveStateChanged(this, new UIActiveEventArgs(true));
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                IsUIActive = false;
                if (OnUIActiveStateChanged != null)
                {
                    OnUIActiveStateChanged(this, new UIActiveEventArgs(false));
                }
            }
        }

        #endregion
    }
}
