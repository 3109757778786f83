using UnityEngine;
/// <summary>
/// This class should call ExitForceAwarenessMode on the ForceBandForceAwarenessAdapterBehaviour when it is destroyed
/// </summary>
namespace Connection.Behaviours
{
    public class ExitForceAwarenessModeOnDestroyBehaviour : MonoBehaviour
    {
        private IForceAwarenessAdapter _forceAwarenessAdapter;

        private void Start()
        {
            // The adapter is captured in Start, so an object destroyed before its first Start
            // never calls ExitForceAwarenessMode.
            _forceAwarenessAdapter = ForceBandForceAwarenessAdapterBehaviour.Instance;
        }

        private void OnDestroy() 
        {
            if (_forceAwarenessAdapter != null)
            {
                _forceAwarenessAdapter.ExitForceAwarenessMode();
            }
        }
    }
}
