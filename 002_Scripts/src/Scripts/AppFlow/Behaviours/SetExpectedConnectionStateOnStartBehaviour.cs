/*
 * In Start, sets the app-wide expected connection state to a configured value, optionally forcing
 * a connect, but only when Android reports the coarse location permission as granted.
 * SetExpectedConnectionStateIfEnabled is public and acts only while the GameObject is active in
 * the hierarchy.
 */
using UnityEngine;
using AppFlow;

namespace Scripts.AppFlow.Behaviours
{
    public class SetExpectedConnectionStateOnStartBehaviour : MonoBehaviour
    {
        [SerializeField]
        private ExpectedConnectionState _expectedConnectionState;

		[SerializeField]
		private bool _forceConnection;

        private IExpectedConnectionStateTracker _expectedStateTracker;
        private IExpectedConnectionStateTracker ExpectedStateTracker
        {
            get
            {
                if(null == _expectedStateTracker)
                {
                    _expectedStateTracker = SingletonBehaviour<global::AppFlow.Behaviours.ExpectedConnectionStateTrackerBehaviour>.Instance;
                }
                return _expectedStateTracker;
            }
        }

        private void Start()
        {
			// The getter does the lazy singleton lookup; if the singleton is missing, nothing else
			// runs.
			if (ExpectedStateTracker != null) 
			{
				var response = Signalphire.AndroidBuddy.Instance.GetAndroidPermissionStatus("android.permission.ACCESS_COARSE_LOCATION");
				// Any response other than granted leaves the expected state untouched.
				if(response == Signalphire.AndroidBuddyPermissions.StatusResponse.PackagePermissionGranted)
				{
					SetExpectedConnectionStateIfEnabled();
				}
			}
        }

		public void SetExpectedConnectionStateIfEnabled()
		{
			if(gameObject.activeInHierarchy)
			{
				ExpectedStateTracker.SetExpectedConnectionState(_expectedConnectionState, _forceConnection);
			}
		}
    }
}
