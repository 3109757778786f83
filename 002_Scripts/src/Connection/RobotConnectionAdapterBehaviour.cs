/*
 * Raises ConnectionStateChanged with Connected or Disconnected when Connect or Disconnect is
 * called. Neither method does anything else, and with no handler attached nothing happens.
 */
using System;
using Connection;
using Scripts.Connection;
using UnityEngine;

namespace Connection {
    public class RobotConnectionAdapterBehaviour : SingletonBehaviour<RobotConnectionAdapterBehaviour> {
        public event EventHandler<ConnectionEventArgs> ConnectionStateChanged;

        public void Connect() {
            if(ConnectionStateChanged != null) {
                // Each call sends a new args object that carries only ConnectionState.
                ConnectionStateChanged(this, new ConnectionEventArgs {
                    ConnectionState = ConnectionState.Connected
                });
            }
        }

        public void Disconnect() {
            if(ConnectionStateChanged != null) {
                ConnectionStateChanged(this, new ConnectionEventArgs {
                    ConnectionState = ConnectionState.Disconnected
                });
            }
        }

        public void Cleanup() {

        }
    }
}
