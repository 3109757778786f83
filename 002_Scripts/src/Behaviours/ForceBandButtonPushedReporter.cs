/*
 * Turns each press of the band button into a gesture report. The button adapter singleton is
 * looked up on first use, Awake subscribes to its pressed event, and every press calls
 * SendReported. SendReported forwards the report only while GestureEnabled is true.
 */
using System;
using Gestures;
using UnityEngine;

namespace Behaviours
{

    public class ForceBandButtonPushedReporter : Scripts.Gestures.Behaviours.AbstractGestureReporterBehaviour
    {
       
        private Scripts.Connection.Behaviours.ForceBandButtonAdapterBehaviour _forceBandButton;

        private Scripts.Connection.Behaviours.ForceBandButtonAdapterBehaviour ForceBandButton
        {
            get
            {
                if(_forceBandButton == null)
                {
                    _forceBandButton = Scripts.Connection.Behaviours.ForceBandButtonAdapterBehaviour.Instance;
                }

                return _forceBandButton;
            }
        }

      

        private void Awake()
        {
           
            // Subscribes in Awake, and OnDestroy detaches it, so the singleton keeps no
            // reference to this object after it is destroyed.
            this.ForceBandButton.ForceBandButtonPressed += ForceBandButton_ForceBandButtonPressed;
        }

        private void OnDestroy()
        {
            // This reads the field rather than the property, so teardown never looks up the
            // singleton just to unsubscribe.
            if (_forceBandButton != null)
            {
                _forceBandButton.ForceBandButtonPressed -= ForceBandButton_ForceBandButtonPressed;
            }
        }

        private void ForceBandButton_ForceBandButtonPressed(object sender, System.EventArgs e)
        {
            this.SendReported();
        }

       
    }
}
