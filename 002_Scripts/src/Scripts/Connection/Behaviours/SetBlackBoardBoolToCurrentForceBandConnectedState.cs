/*
 * Polls the connection adapter singleton every frame and writes whether it reports Connected into
 * the blackboard variable IsForcebandConnected. The adapter is fetched in Start, before the first
 * Update. Any state other than Connected writes false.
 */
using NodeCanvas.Framework;
using UnityEngine;

#pragma warning disable 649
namespace Scripts.Connection.Behaviours {
    public class SetBlackBoardBoolToCurrentForceBandConnectedState : MonoBehaviour {
        [SerializeField]
        private Blackboard _blackBoard;
        private IConnectionAdapter _connectionAdapter;

        private void Start () {
            _connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
        }

        private void Update () {
            if (_connectionAdapter.ConnectionState == ConnectionState.Connected) {
                _blackBoard.SetValue("IsForcebandConnected", true);
            } else {
                _blackBoard.SetValue("IsForcebandConnected", false);
            }
        }
    }
}
