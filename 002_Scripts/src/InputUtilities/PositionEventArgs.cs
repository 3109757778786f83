/*
 * Carries one touch snapshot to listeners. TouchEnded fills only Touch and Delta, and only
 * PositionChanged sets Velocity, so other fields stay default.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

namespace InputUtilities {
    public class PositionEventArgs : EventArgs {

        public PositionEventArgs() {
            
        }
        public PointerEventData Touch { get; set; }
        public Vector2 Delta { get; set; }
        public Vector3 ScreenTouchPosition { get; set; }
        public Vector2 NormalizedTouchPosition { get; set; }

        public float Velocity { get; set; }
    }
}
