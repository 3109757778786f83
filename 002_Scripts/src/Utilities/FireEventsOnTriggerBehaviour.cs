/*
 * Turns this object's collider into a trigger and raises events as other colliders enter it, stay
 * inside it and leave it. Enter and exit events fire only when the other collider lies on a side
 * allowed by the _allowedDirections flags. OnInside fires on every stay callback. OnStay fires
 * once after OnStayDelay seconds of accumulated stay time, and both enter and exit reset that
 * timer. A list of the colliders inside backs IsInsideTrigger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utilities
{
    [RequireComponent(typeof(Collider))]
    public class FireEventsOnTriggerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Each direction has its own bit, so several directions can be combined in one field.
        /// </summary>
        [Flags]
        private enum TriggerWorldDirection
        {
            Left     = 1 << 0,   
            Right    = 1 << 1,      
            Forward  = 1 << 2,   
            Backward = 1 << 3,
            Up       = 1 << 4,   
            Down     = 1 << 5
        }

        [SerializeField]
        [EnumFlags]
        private TriggerWorldDirection _allowedDirections = TriggerWorldDirection.Left | TriggerWorldDirection.Backward | TriggerWorldDirection.Up | TriggerWorldDirection.Down;

        private float _timeInTrigger;
        private bool _onStayFired;

		private List<Collider> _collidersInside = new List<Collider>();

        public event EventHandler<EventArgs> OnEnter;
        public event EventHandler<EventArgs> OnExit;
        public event EventHandler<EventArgs> OnStay;
        public event EventHandler<EventArgs> OnInside;

        public float OnStayDelay { 
            get;
            set;
        }

        void Awake()
        {
            Collider thisCollider = GetComponent<Collider>();
            thisCollider.isTrigger = true;
        }

        private bool IsTriggerDirectionAllowed(Collider other)
        {
            bool allowed = false;
            // This is the vector from the other collider to this object. Example: the other at x =
            // -2 and this at x = 0 give x = 2, which matches Left.
            Vector3 movementDirection = transform.position - other.transform.position;

            Array triggerDirections = Enum.GetValues(typeof(TriggerWorldDirection));
            foreach (TriggerWorldDirection triggerDirection in triggerDirections)
            {
                // Masking with the bit and comparing the result to it checks that this direction
                // is enabled; the first enabled direction that matches decides.
                TriggerWorldDirection allowedAndTrigger = _allowedDirections & triggerDirection;
                if (allowedAndTrigger == triggerDirection && MovementDirectionMatchesTriggerDirection(triggerDirection, movementDirection))
                {
                    allowed = true;
                    break;
                }
            }

            return allowed;
        }

        private bool MovementDirectionMatchesTriggerDirection(TriggerWorldDirection triggerDirection, Vector3 movementDirection)
        {
            bool hit = false;

            // Each direction names where the other collider sits relative to this object: Left is
            // smaller x, Right larger x, Up larger y, Down smaller y, Forward larger z and
            // Backward smaller z. Equal coordinates match no direction.
            switch (triggerDirection)
            {
                case TriggerWorldDirection.Left:
                    hit = movementDirection.x > 0;
                    break;
                case TriggerWorldDirection.Right:
                    hit = movementDirection.x < 0;
                    break;
                case TriggerWorldDirection.Up:
                    hit = movementDirection.y < 0;
                    break;
                case TriggerWorldDirection.Down:
                    hit = movementDirection.y > 0;
                    break;
                case TriggerWorldDirection.Forward:
                    hit = movementDirection.z < 0;
                    break;
                case TriggerWorldDirection.Backward:
                    hit = movementDirection.z > 0;
                    break;
            }

            return hit;
        }

        void OnTriggerEnter(Collider other)
        {
			// The collider is recorded before the direction check, so IsInsideTrigger reports it
			// even when no event fires.
			_collidersInside.Add(other);
			
			if( IsTriggerDirectionAllowed(other) && OnEnter != null )
            {
                OnEnter(this, new EventArgs());
            }

            // Every enter and exit resets the stay timer, so OnStay can fire again after a fresh
            // delay.
            ResetOnStay();
        }

        void OnTriggerExit(Collider other)
        {
            if( _collidersInside.Contains(other) )
            {
                _collidersInside.Remove(other);
            }

            // Exit direction is judged from the positions at the moment of exit.
            if( IsTriggerDirectionAllowed(other) && OnExit != null )
            {
                OnExit(this, new EventArgs());
            }

            ResetOnStay();
        }

        public void ResetOnStay()
        {
            _timeInTrigger = 0.0f;
            _onStayFired = false;
        }

        void OnTriggerStay()
        {
            if( OnInside != null )
            {
                OnInside(this, new EventArgs());
            }

            // Time accumulates only while OnStay has a listener and has not yet fired; in physics
            // callbacks, Time.deltaTime returns the fixed timestep.
            if ( OnStay != null && !_onStayFired )
            {
                _timeInTrigger += Time.deltaTime;
                // With OnStayDelay left at its default of 0, OnStay fires on the first stay
                // callback.
                if(_timeInTrigger >= OnStayDelay)
                {
                    OnStay(this, new EventArgs());
                    _onStayFired = true;
                }
            }
        }

        public bool IsInsideTrigger(Collider other)
        {
            return _collidersInside.Contains(other);
        }
    }
}
