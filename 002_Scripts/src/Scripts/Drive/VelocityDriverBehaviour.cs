/*
 * Moves a Rigidbody toward the velocity supplied by a DriveModeSwitcherVelocityProviderBehaviour.
 * Each physics step runs the current DriveMode delegate. ManualDrive does this once a push or pull
 * gesture has been reported or auto-drive has begun: it pushes the body along the switcher's
 * velocity and raises start, state and vector-change events. NoDrive only clears the driving flag.
 * LateUpdate then caps the speed at the last requested length times _maxSpeed. A stop gesture ends
 * driving and requires a new gesture before driving resumes. During ManualDrive, drag comes from a
 * DragProvider built over a BreakProvider.
 */
using Attributes;
using Connection;
using Gestures;
using Gestures.Behaviours;
using System;
using System.Collections;
using UnityEngine;

namespace Scripts.Drive
{
    [RequireComponent(typeof(Rigidbody))]
    public class VelocityDriverBehaviour : MonoBehaviour, IVelocityDriver
    {
        /// <summary>
        /// Copied into the DragProvider once in Awake; later changes to this field are not picked
        /// up.
        /// </summary>
        [SerializeField]
        private float _normalDrag = 2;
        [SerializeField]
        private float _brakingDrag = 5;

        /// <summary>
        /// Velocity change added each physics step along the desired direction; with
        /// ForceMode.VelocityChange it does not depend on mass.
        /// </summary>
        [SerializeField]
        private float _acceleration = 20f;
        /// <summary>
        /// Top speed for a desired vector of length 1. The actual cap scales with the desired
        /// vector's length.
        /// </summary>
        [SerializeField]
        private float _maxSpeed = 10f;

        [SerializeField]
        private GroundCheckBehaviour _groundCheck;

        [SerializeField]
        [Require]
        private ForcePushGestureReporterBehaviour _forcePushGesture;
        [SerializeField]
        [Require]
        private ForcePullGestureReporterBehaviour _forcePullGesture;
        [SerializeField]
        [Require]
        private ForceStopGestureReporterBehaviour _forceStopGesture;

        [Require]
        [SerializeField]
        DriveModeSwitcherVelocityProviderBehaviour _driveModeSwitcher;

        /// <summary>
        /// Read in Start and on each pass of the logging loop, so clearing it later ends the
        /// logging coroutine.
        /// </summary>
        [SerializeField]
        bool _logVelocity;
        [SerializeField]
        float _logRate = .1f;

        Rigidbody _rigidbody;
        ForceBandRollCommandStreamingAdapterBehaviour _rollCommandAdapter;

        BreakProvider _breakProvider;
        DragProvider _dragProvider;

        float _autoDriveAcceleration;
        float _autoDriveMaxSpeed;

        /// <summary>
        /// Last vector reported through HandleDriveVectorChanged, used to skip repeat events.
        /// </summary>
        Vector3 _previousVector;

        public event EventHandler<EventArgs> StartedDriving;
        public event EventHandler<EventArgs> StoppedDriving;
        public event EventHandler<DrivingStateChangedEventArgs> DrivingStateChanged;
        public event EventHandler<DriveVectorChangedEventArgs> DriveVectorChanged;

        /// <summary>
        /// Callers outside this class can only set MaxSpeed; the getter is private.
        /// </summary>
        public float MaxSpeed { private get { return _maxSpeed; } set { _maxSpeed = value; } }

        public bool IsDriving { get { return _isDriving; } }

        delegate void DriveModeDelegate();
        /// <summary>
        /// Step routine run in FixedUpdate. Awake sets it to ManualDrive, and ToggleDrive swaps it.
        /// </summary>
        DriveModeDelegate DriveMode;

        /// <summary>
        /// Length of the last desired velocity. It stays 0 until the first Drive, so until then
        /// LateUpdate clamps the whole velocity, vertical part included, to zero. It is not reset
        /// when the desired velocity drops to zero.
        /// </summary>
        float _lastDesiredSpeed;

        bool _isDriving;
        /// <summary>
        /// Set by a push or pull gesture and cleared by StopManualDriving. Until it or auto-drive
        /// is set, ManualDrive only updates drag.
        /// </summary>
        bool _hasGestureHappened;
        bool _isAutoDriving;

        private float _minDistanceToWaypointTolerance = .2f;
        void Awake()
        {
            // The switcher and the three gesture reporters are subscribed without null checks, so
            // each one must be assigned.
            _rigidbody = gameObject.GetComponent<Rigidbody>();

            _driveModeSwitcher.BeganAutoDrive += DriveModeSwitcher_BeganAutoDrive;
            _driveModeSwitcher.ReachedWaypoint += DriveModeSwitcher_ReachedWaypoint;

            _forcePushGesture.Reported += ForceGesture_Reported;
            _forcePullGesture.Reported += ForceGesture_Reported;
            _forceStopGesture.Reported += ForceStopGesture_Reported;

            InitializeDragProvider();

            DriveMode = ManualDrive;
        }

        void Start()
        {
            if (_logVelocity)
            {
                StartCoroutine(LogRigidBodyVelocity());
            }
        }

        IEnumerator LogRigidBodyVelocity()
        {
            while (_logVelocity)
            {
                UnityEngine.Debug.Log("VelocityDriverBehaviour + Current rigid body velocity: " + _rigidbody.velocity);
                yield return new WaitForSeconds(_logRate);
            }
        }

        void ForceGesture_Reported(object sender, EventArgs e)
        {
            _hasGestureHappened = true;
        }

        void ForceStopGesture_Reported(object sender, EventArgs e)
        {
            // A stop gesture is ignored when not driving. If a gesture has armed driving but no
            // velocity has arrived yet, the flag stays set.
            if (_isDriving)
            {
                StopManualDriving();
            }
        }

        void DriveModeSwitcher_BeganAutoDrive(object sender, EventArgs e)
        {
            // Auto-drive lets ManualDrive act without a gesture until ReachedWaypoint clears it.
            _isAutoDriving = true;
        }

        void DriveModeSwitcher_ReachedWaypoint(object sender, EventArgs e)
        {
            _isAutoDriving = false;
        }

        void InitializeDragProvider()
        {
            _breakProvider = new BreakProvider(_driveModeSwitcher, _groundCheck);
            _dragProvider = new DragProvider(_breakProvider);

            _dragProvider.NormalDrag = _normalDrag;
            _dragProvider.BreakingDrag = _brakingDrag;
        }

        void FixedUpdate()
        {
            DriveMode();
        }

        void LateUpdate()
        {
            ClampVelocityToMax();
        }

        void ClampVelocityToMax()
        {
            // Caps the whole velocity, vertical part included. For example, a desired length of
            // 0.5 with _maxSpeed 10 allows 5 units per second.
            _rigidbody.velocity = Vector3.ClampMagnitude(_rigidbody.velocity, _lastDesiredSpeed * _maxSpeed);
        }

        void AccelerateTowardsDesiredVelocity(float acceleration, Vector3 desiredVelocity)
        {
            // Only the direction of the desired vector sets the push; its length only sets the
            // later cap.
            _rigidbody.AddForce(desiredVelocity.normalized * acceleration, ForceMode.VelocityChange);
            _lastDesiredSpeed = desiredVelocity.magnitude;
        }

        void ManualDrive()
        {
            if (_hasGestureHappened || _isAutoDriving)
            {
                var desiredSpeedSqrMagnitude = _driveModeSwitcher.Velocity.sqrMagnitude;

                // A zero desired velocity does not stop driving or raise StoppedDriving. It only
                // reports a zero drive vector, leaving drag and the last cap to slow the body.
                if (desiredSpeedSqrMagnitude > 0)
                {
                    if (_isDriving == false)
                    {
                        StartManualDriving();
                    }

                    Drive();
                }
                else
                {
                    HandleDriveVectorChanged(Vector3.zero);
                }
            }

            // Drag is refreshed on every ManualDrive step, whether or not a gesture has happened.
            _rigidbody.drag = _dragProvider.Drag;
        }

        void StartManualDriving()
        {
            // The events are raised before _isDriving flips, so handlers reading IsDriving still
            // see false.
            SendStartedDrivingEvent();
            _isDriving = true;
        }

        void StopManualDriving()
        {
            // Once the flag is cleared, a new push or pull gesture is needed before manual driving
            // resumes, unless auto-drive is on.
            _hasGestureHappened = false;

            SendStoppedDrivingEvent();
            _isDriving = false;
            // Reports the switcher's current velocity rather than zero, and only if it differs
            // from the last reported vector.
            HandleDriveVectorChanged(_driveModeSwitcher.Velocity);
        }

        public void ToggleDrive(bool enable)
        {
            if (enable)
            {
                DriveMode = ManualDrive;
            }
            else
            {
                // NoDrive neither updates drag nor raises events, so IsDriving becomes false
                // without StoppedDriving being sent.
                DriveMode = NoDrive;
                _rigidbody.velocity = Vector3.zero;
            }
        }

        void NoDrive()
        {
            _isDriving = false;
        }

        void Drive()
        {
            var driveVector = _driveModeSwitcher.Velocity;

            AccelerateTowardsDesiredVelocity(_acceleration, driveVector);
            HandleDriveVectorChanged(driveVector);
        }

        void HandleDriveVectorChanged(Vector3 velocity)
        {
            // Vector3 inequality compares approximately, so very small changes do not raise an
            // event. _previousVector is updated even when nobody listens.
            if (_previousVector != velocity && DriveVectorChanged != null)
                DriveVectorChanged(this, new DriveVectorChangedEventArgs { DriveVector = velocity });

            _previousVector = velocity;
        }

        void SendStartedDrivingEvent()
        {
            if (StartedDriving != null)
            {
                StartedDriving(this, EventArgs.Empty);
            }

            SendDrivingStateChangedEvent(true);
        }

        void SendStoppedDrivingEvent()
        {
            if (StoppedDriving != null)
            {
                StoppedDriving(this, EventArgs.Empty);
            }

            SendDrivingStateChangedEvent(false);
        }

        void SendDrivingStateChangedEvent(bool state)
        {
            if (DrivingStateChanged != null)
            {
                DrivingStateChanged(this, new DrivingStateChangedEventArgs { IsDriving = state });
            }
        }

        void OnDestroy()
        {
            // Unity's null checks also treat destroyed references as null. The switcher's Cleanup
            // is called from here.
            if (_driveModeSwitcher != null)
            {
                _driveModeSwitcher.Cleanup();
            }
            if (_forcePushGesture != null)
            {
                _forcePushGesture.Reported -= ForceGesture_Reported;
            }
            if (_forcePullGesture != null)
            {
                _forcePullGesture.Reported -= ForceGesture_Reported;
            }

            if (_forceStopGesture != null)
            {
                _forceStopGesture.Reported -= ForceStopGesture_Reported;
            }

            StopAllCoroutines();
        }
    }
}
