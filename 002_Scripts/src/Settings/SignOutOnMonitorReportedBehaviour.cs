/*
 * Signs the user out through the auth singleton each time the monitor reports. Awake caches the
 * singleton and attaches the handler, and OnDestroy detaches it.
 */
using ModulePresentationV2;
using Attributes;
using UnityEngine;

namespace Settings
{
    public class SignOutOnMonitorReportedBehaviour : MonoBehaviour
    {
        [Require, SerializeField] AbstractMonitorBehaviour _monitor;
        SytavanAuth _authorizor;

        void Awake()
        {
            _authorizor = SingletonBehaviour<SytavanAuth>.Instance;
            _monitor.Reported += Monitor_Reported;
        }

        void Monitor_Reported(object sender, System.EventArgs e)
        {
            _authorizor.SignOut();
        }

        void OnDestroy()
        {
            if (_monitor != null)
            {
                _monitor.Reported -= Monitor_Reported;
            }
        }
    }
}
