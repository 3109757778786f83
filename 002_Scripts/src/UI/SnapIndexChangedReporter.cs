/*
 * Reports through the monitor base's OnReported whenever a scroll snap ends on the configured
 * index after being on a different one. It listens to SnapEnded on the snap behaviour, hooked in
 * Awake or when SnapTo is assigned, and unhooked on destroy or replacement.
 */
using System;
using UnityEngine;

namespace UI
{
    public class SnapIndexChangedReporter : ModulePresentationV2.AbstractMonitorBehaviour
    {
        [SerializeField]
        ScrollViewSnapToBehaviour _snapTo;

        [SerializeField]
        int _indexToReport;

        public ScrollViewSnapToBehaviour SnapTo
        {
            get
            {
                return _snapTo;
            }

            set
            {
                // Unsubscribe from the old source before switching, so the handler is not called
                // by both.
                if( _snapTo != null )
                {
                    _snapTo.SnapEnded -= snapTo_SnapEnded;
                }

                _snapTo = value;
                // value must not be null here, because it is dereferenced without a check.
                _snapTo.SnapEnded += snapTo_SnapEnded;
            }
        }

        void Awake()
        {
            if( _snapTo != null )
            {
                _snapTo.SnapEnded += snapTo_SnapEnded;
            }
        }

        void snapTo_SnapEnded(
            object sender,
            SnapEventArgs e)
        {
            // Example: snapping from index 1 to 2 with _indexToReport 2 reports, but ending on 2
            // again after starting at 2 does not.
            if( e.CurrentSnapIndex != e.LastSnapIndex &&
                e.CurrentSnapIndex == _indexToReport )
            {
                OnReported(EventArgs.Empty);
            }
        }

        void OnDestroy()
        {
            if( _snapTo != null )
            {
                _snapTo.SnapEnded -= snapTo_SnapEnded;
            }
        }
    }
}
