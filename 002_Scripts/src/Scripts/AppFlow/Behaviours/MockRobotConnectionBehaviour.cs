/*
 * Simulates a connection that fails once and then succeeds: the first Connect call reports
 * Disconnected and sets _shouldConnect, and every later call reports Connected.
 */
using UnityEngine;
using Scripts.Connection;
using Connection;
using Scripts.DataStructures;
using ConditionsV2;
using System.Security.Permissions;

namespace Scripts.AppFlow.Behaviours
{
    public class MockRobotConnectionBehaviour : AbstractRobotConnectionBehaviour
    {
        private bool _shouldConnect;

        public override void Connect()
        {
            if (_shouldConnect)
            {
                SetConnectionState(Scripts.Connection.ConnectionState.Connected);
            }
            else
            {
                _shouldConnect = true;
                SetConnectionState(Scripts.Connection.ConnectionState.Disconnected);
            }
        }

    }
}
