/*
 * Lets the player flick a holocron cube with the mouse. While the button is held, this object
 * turns to face the cursor's point on the z = -2 plane and carries the cube as a child, and a line
 * renderer draws the drag coloured by speed. On release the cube is unparented, and Update spins
 * it about an axis perpendicular to the swipe, slowing at a fixed rate. The component destroys its
 * own object once the cube is gone.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.ForceAwarenessInventory
{
    public class HolocronSwipeControl : MonoBehaviour
    {
        [SerializeField]
        private float maxRotationRate;

        [SerializeField]
        private float dapeningFactor;

        [SerializeField]
        private Material _mat;

        [SerializeField]
        private Transform _holocronCube;

        private Vector2 _startPoint;
        private Vector2 _endPoint;

        private Vector2 _direction;

        private float _startTime;
        private float _endTime;
        private float _elapsedTime;

        private float _speed;
        private float _angularSpeed;

        private float _startAngle;
        private float _endAngle;

        private Vector3 _startVector;

        /// <summary>
        /// Holds recent cursor positions, newest first, capped at ten entries by CheckStationary.
        /// </summary>
        private List<Vector3> positionHistory = new List<Vector3>();

        private int posCount;

        private bool startTracking;

        private Vector3 _rotationAxis;

        private Touch _touch;

        private LineRenderer _lineRenderer;

        private bool _touchSet;


        private void Start()
        {
            // The line renderer is created at runtime with two points: the drag start and the
            // current position.
            gameObject.AddComponent<LineRenderer>();
            _lineRenderer = gameObject.GetComponent<LineRenderer>();
            _lineRenderer.SetVertexCount(2);
            _lineRenderer.SetWidth(0.2f, 0.2f);
            _lineRenderer.SetColors(Color.yellow, Color.yellow);
            _lineRenderer.material = _mat;
        }

        public void SetHolocron(Transform holocron)
        {
            _holocronCube = holocron;
        }

        private void Update()
        {
            if (!_holocronCube)
            {
                // Losing the cube ends the control, since every tracking step reparents or reads
                // it.
                Destroy(this.gameObject);
                return;
            }

            MouseControl();

            // Spin if is set free
            if (_holocronCube.parent == null)
            {
                // Rotation only runs while the speed is positive; the speed falls by 200 degrees
                // per second each second, so a release at 400 deg/s spins for about two seconds.
                if (_angularSpeed > 0.0f)
                {
                    _holocronCube.transform.RotateAround(_holocronCube.transform.position, _rotationAxis, _angularSpeed * Time.deltaTime);
                }

                _angularSpeed -= 200 * Time.deltaTime;
            }
        }

        private void TouchControl()
        {
            // Get new touch
            if (Input.touches.Length > 0 && !_touchSet)
            {
                _touch = Input.touches[0];
                _touchSet = true;
            }

            // Handle Touch
            if (_touchSet)
            {
                if (_touch.phase == TouchPhase.Began)
                {
                    BeginTracking(_touch.position);
                }

                if (_touch.phase == TouchPhase.Moved)
                {
                    TrackPosition(_touch.position);
                }

                // A finger held still restarts tracking, so swipe speed is measured from where it
                // rested.
                if (_touch.phase == TouchPhase.Stationary)
                {
                    BeginTracking(_touch.position);
                }

                if (_touch.phase == TouchPhase.Ended || _touch.phase == TouchPhase.Canceled)
                {
                    StopTracking(_touch.position);
                    _touchSet = false;
                }
            }
        }

        private void MouseControl()
        {
            if (Input.GetMouseButtonDown(0))
            {
                BeginTracking(Input.mousePosition);
            }

            //If mouse is pressed
            if (Input.GetMouseButton(0))
            {
                // This re-seeds the start point during the first samples of a press.
                if (positionHistory.Count < 2) //Make sure position is set
                {
                    _startPoint = Input.mousePosition;
                    _startTime = Time.timeSinceLevelLoad;
                    _startVector = transform.forward;
                }
                TrackPosition(Input.mousePosition);
                CheckStationary(Input.mousePosition);
            }

            //If mouse is released
            if (Input.GetMouseButtonUp(0))
            {
                StopTracking(Input.mousePosition);
            }
        }

        private void BeginTracking(Vector2 position)
        {
            Vector3 origin = GetVector2WorldSpaceCoordinate(position, new Vector3(0, 0, -2));
            transform.LookAt(origin);

            _startPoint = position;
            _startTime = Time.timeSinceLevelLoad;
            _startVector = transform.forward;

            _holocronCube.parent = transform;
        }

        private void CheckStationary(Vector2 position)
        {
            positionHistory.Insert(0, position);
            // Once eleven entries exist, a cursor that moved less than 10 pixels between the
            // newest and the tenth sample restarts tracking at its current point; the oldest entry
            // is then dropped to keep ten.
            if (positionHistory.Count > 10)
            {
                if (Vector2.Distance(positionHistory[0], positionHistory[9]) < 10)
                {
                    this.BeginTracking(position);
                }
                positionHistory.RemoveAt(positionHistory.Count - 1);
            }
        }

        private void TrackPosition(Vector2 position)
        {
            _lineRenderer.SetPosition(0, GetVector2WorldSpaceCoordinate(_startPoint, Vector3.zero));
            _lineRenderer.SetPosition(1, GetVector2WorldSpaceCoordinate(position, Vector3.zero));

            _elapsedTime = Time.timeSinceLevelLoad - _startTime;
            // Speed is pixels per second since the start, clamped to 1000 and scaled to 0–1. For
            // example, 300 pixels in 0.5 s gives 600, so 0.6, which colours the line mostly toward
            // green.
            _speed = Vector2.Distance(position, _startPoint) / _elapsedTime;
            _speed = Mathf.Clamp(_speed, 0, 1000) / 1000;
            // This is the number of degrees this object has turned since the start, per second;
            // Update later uses it as the cube's spin speed.
            _angularSpeed = Vector3.Angle(_startVector, transform.forward) / _elapsedTime;

            Color speedColor = Color.Lerp(Color.red, Color.green, _speed);
            _lineRenderer.SetColors(speedColor, speedColor);

            Vector3 origin = GetVector2WorldSpaceCoordinate(position, new Vector3(0, 0, -2));
            // Facing the cursor point turns the parented cube along with the drag.
            transform.LookAt(origin);
        }

        private void StopTracking(Vector2 position)
        {
            _endPoint = position;
            _endTime = Time.timeSinceLevelLoad;

            _holocronCube.parent = null;

            Vector3 currentVector = GetVector2WorldSpaceCoordinate(position, Vector3.zero);
            Vector3 beginningVector = GetVector2WorldSpaceCoordinate(_startPoint, Vector3.zero);

            Vector3 slashDirection = (currentVector - beginningVector).normalized;
            // Crossing with forward gives an axis in the XY plane perpendicular to the swipe; a
            // rightward swipe (1,0,0) yields (0,-1,0).
            _rotationAxis = Vector3.Cross(slashDirection, Vector3.forward);
        }

        private Vector3 GetVector2WorldSpaceCoordinate(Vector2 _touchPoint, Vector3 origin)
        {
            float distance;
            Vector3 worldPos = Vector3.zero;
            Ray screenRay = Camera.main.ScreenPointToRay(_touchPoint);

            // The plane passes through origin and faces -Z; if the ray misses it, the zero vector
            // is returned.
            Plane xyPlane = new Plane(-Vector3.forward, origin);
            if (xyPlane.Raycast(screenRay, out distance))
            {
                worldPos = screenRay.GetPoint(distance);
            }

            return worldPos;
        }
    }
}
