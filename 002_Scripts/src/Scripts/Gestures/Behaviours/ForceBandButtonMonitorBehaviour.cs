/*
 * Forwards every band button press as a monitor report. Start looks up the button-press adapter
 * singleton on first use and subscribes to it. OnDestroy detaches only if the field was filled, so
 * it never looks up the singleton during teardown. This class calls OnReported directly and does
 * not derive from the gesture reporter base, so no GestureEnabled flag gates its reports.
 */
using ModulePresentationV2;
using System;
using UnityEngine;
using Attributes;

namespace Scripts.Gestures.Behaviours
{
    public class ForceBandButtonMonitorBehaviour : AbstractMonitorBehaviour
    {

        private global::Connection.IButtonPressAdapter _buttonPressedAdapter;

        private global::Connection.IButtonPressAdapter ButtonPressedAdapter
        {
            get
            {
                if(_buttonPressedAdapter == null)
                {
                    _buttonPressedAdapter = global::Connection.Behaviours.ForceBandButtonPressAdapterBehaviour.Instance;
                }

                return _buttonPressedAdapter;
            }
        }

        private void Start()
        {
            this.ButtonPressedAdapter.ButtonPressReceived += ButtonPressedAdapter_ButtonPressReceived;
        }

        private void ButtonPressedAdapter_ButtonPressReceived(object sender, global::Connection.ButtonPressReceivedEventArgs e)
        {
            // The event arguments are not read; every press reports the same way.
            this.OnReported(EventArgs.Empty);
        }

        private void OnDestroy()
        {
            if (_buttonPressedAdapter != null)
            {
                this._buttonPressedAdapter.ButtonPressReceived -= ButtonPressedAdapter_ButtonPressReceived;
            }
        }

    }
}
