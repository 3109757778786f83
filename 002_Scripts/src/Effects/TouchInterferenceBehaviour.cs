/*
 * Turns touch input into press and release notifications and makes this object follow the newest
 * touch. Down fires once when the first touch appears and Up fires once when all touches end;
 * _isDown keeps the two events paired across frames.
 */
using UnityEngine;
using System;

namespace Effects
{
    public class TouchInterferenceBehaviour : MonoBehaviour
    {
        public event EventHandler<EventArgs> Down;

        public event EventHandler<EventArgs> Up;

        private Transform _transform;

        private bool _isDown;

        void Awake()
        {
            _transform = transform;
        }

        void Update()
        {
            if (Input.touchCount > 0)
            {
                if (!_isDown)
                {
                    _isDown = true;

                    if(Down != null)
                    {
                        Down(this, EventArgs.Empty);
                    }
                }

                // Uses the last entry in the touch array, in screen pixel coordinates, and repeats
                // every frame while any touch is held.
                _transform.position = Input.touches[ Input.touchCount -1 ].position;
            }
            else if (_isDown)
            {
                _isDown = false;

                if(Up != null)
                {
                    Up(this, EventArgs.Empty);
                }
            }
        }

    }
}
