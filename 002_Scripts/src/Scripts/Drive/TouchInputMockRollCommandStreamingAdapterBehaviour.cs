/*
 * Stands in for the roll-command stream by driving it from on-screen touch. In Awake the component
 * turns itself off unless touch drive is enabled in persisted settings and the app is not running
 * in the editor. Otherwise it sets the expected connection state to Disconnected and hides an
 * optional object. Start registers it with the ForceBandRollCommandStreamingAdapterBehaviour
 * singleton. Each frame, Update converts the first touch into a heading and an eased speed and
 * raises RollCommandReceived with args built from them.
 */
using AppFlow;
using AppFlow.Behaviours;
using Cameras;
using Connection;
using Drive;
using Settings;
using System;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class TouchInputMockRollCommandStreamingAdapterBehaviour : MonoBehaviour, IRollCommandStreamingAdapter
    {
        IRollCommandStreamingAdapter _rollCommandAdapter;
        IExpectedConnectionStateTracker _expectedStateTracker;

        /// <summary>
        /// Rate of the per-frame lerp of _speed toward 1, so larger values reach full speed sooner.
        /// The lerp factor is clamped to 1, so a factor of 1 or more jumps straight to full speed.
        /// </summary>
        [SerializeField]
        float _damp = 1;

        /// <summary>
        /// Integer degrees from 0 up to 360, measured clockwise from the camera's flattened
        /// forward. The value is kept when the touch ends.
        /// </summary>
        int _heading;
        float _speed;
        float _targetSpeed;

        /// <summary>
        /// Optional object that is deactivated in Awake when touch drive is active.
        /// </summary>
        [SerializeField]
        GameObject _setExpectedConnectionStateOnStartObject;

        TouchDrivePersistence _touchDrivePersistence;

        public event EventHandler<RollCommandEventArgs> RollCommandReceived;
        public event EventHandler<EventArgs> BeganListening;

        IRollCommandStreamingAdapter RollCommandAdapter
        {
            get
            {
                if (_rollCommandAdapter == null)
                {
                    // Resolved lazily from the singleton. Start casts it back to the concrete type
                    // to register this component.
                    _rollCommandAdapter = SingletonBehaviour<global::Connection.ForceBandRollCommandStreamingAdapterBehaviour>.Instance;
                }

                return _rollCommandAdapter;
            }
        }

        IExpectedConnectionStateTracker ExpectedStateTracker
        {
            get
            {
                if (_expectedStateTracker == null)
                {
                    _expectedStateTracker = SingletonBehaviour<ExpectedConnectionStateTrackerBehaviour>.Instance;
                }

                return _expectedStateTracker;
            }
        }

        void Awake()
        {
            _touchDrivePersistence = new TouchDrivePersistence(new PlayerPrefsAdapter());

            // Touch drive is never used in the editor, even if the stored setting is on.
            var isTouchDriveEnabled = _touchDrivePersistence.IsTouchDriveEnabled && !Application.isEditor;

            if (isTouchDriveEnabled == false)
            {
                // Deactivating the GameObject keeps Start and Update from running, and the early
                // return skips creating the builder, so no roll commands are produced.
                gameObject.SetActive(false);
                return;
            }

            _rollCommandEventArgBuilder = new MockRollCommandEventArgsBuilder();

            ExpectedStateTracker.SetExpectedConnectionState(ExpectedConnectionState.Disconnected, false);

            if (_setExpectedConnectionStateOnStartObject != null)
            {
                _setExpectedConnectionStateOnStartObject.gameObject.SetActive(false);
            }
        }

        void Start()
        {
            // The cast yields null if the singleton is not that concrete type; in that case this
            // component is not registered.
            var fbAdapter = RollCommandAdapter as ForceBandRollCommandStreamingAdapterBehaviour;
            if (fbAdapter != null)
            {
                fbAdapter.SetRollCommandStreamingAdapter(this);
            }
        }

        void Update()
        {
            // Input is read before sending, so each frame's command uses that frame's heading and
            // speed.
            ProcessTouchInput();
            SendRollCommand();
        }

        MockRollCommandEventArgsBuilder _rollCommandEventArgBuilder;

        void SendRollCommand()
        {
            // Args are built only when someone is subscribed. If the builder returns null, nothing
            // is raised that frame.
            if (RollCommandReceived != null)
            {
                var eventArgs = _rollCommandEventArgBuilder.GetRollCommandEventArgs(_speed, _heading);
                if (eventArgs != null)
                {
                    RollCommandReceived(this, eventArgs);
                }
            }
        }

        void ProcessTouchInput()
        {
            var inputDirection = Vector3.zero;
            var cameraForward = Cameras.CameraProviderBehaviour.Instance.PathingCamera.transform.forward;

            if (Input.touchCount > 0)
            {
                var touch = Input.GetTouch(0);

                // Touch offset from an anchor centred horizontally and a quarter of the way up the
                // screen. For example, on a 1080x1920 screen a touch at (540, 480) gives (0, 0),
                // which counts as no input.
                var pos = new Vector2(touch.position.x - Screen.width * 0.5f,
                                      touch.position.y - Screen.height * 0.25f);

                // Maps screen up to camera forward and screen right to camera right. Only the
                // direction matters later, since the speed target is fixed at 1.
                inputDirection = cameraForward * pos.y + Cameras.CameraProviderBehaviour.Instance.PathingCamera.transform.right * pos.x;
            }

            if (inputDirection.sqrMagnitude > 0)
            {
                _heading = GetHeadingFromInputDirection(inputDirection, cameraForward);
                _targetSpeed = 1f;

                // Each frame, speed closes a fraction deltaTime * _damp of the gap to 1. For
                // example, with _damp 1 at 60 fps it moves about 1/60 of the way per frame.
                // Distance from the anchor does not change the speed.
                _speed = Mathf.Lerp(_speed, _targetSpeed, Time.deltaTime * _damp);

            }
            else
            {
                // Lifting the finger, or touching exactly on the anchor, drops speed to zero at
                // once instead of easing down.
                _speed = 0f;
            }

        }

        /// <summary>
        /// Both vectors are flattened, so camera tilt does not change the angle. Vector3.Angle only
        /// gives 0 to 180, so the Y sign of the cross product picks the side. With forward +Z,
        /// input +X stays at 90, while input -X has cross Y of 1 and becomes 270.
        /// </summary>
        int GetHeadingFromInputDirection(Vector3 inputDirection, Vector3 cameraForward)
        {
            cameraForward.y = 0;
            inputDirection.y = 0;

            var heading = (int) Vector3.Angle(cameraForward, inputDirection);

            if (Vector3.Cross(inputDirection, cameraForward).y > 0)
            {
                heading = 360 - heading;
            }

            return heading;
        }

        /// <summary>
        /// Start and stop only log; commands are sent from Update regardless of these calls.
        /// </summary>
        public void StartListening()
        {
            Debug.Log("UnityEditorRollCommandStreamingAdapterBehaviour+StartRollCommandStreaming");
        }

        public void StopListening()
        {
            Debug.Log("UnityEditorRollCommandStreamingAdapterBehaviour+StopRollCommandStreaming");
        }

        public void Cleanup()
        {
        }
    }
}
