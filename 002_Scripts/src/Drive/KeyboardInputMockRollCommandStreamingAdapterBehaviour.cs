/*
 * Turns arrow-key input into roll commands, so driving can be exercised without the force band.
 * Start registers this object with the force band streaming adapter singleton. Each Update reads
 * the keys relative to the pathing camera, or the game camera when there is none, and stores a
 * heading and a speed. It then raises RollCommandReceived through MockRollCommandEventArgsBuilder,
 * which passes only the first of a run of zero-speed commands. StartListening and StopListening
 * only log.
 */
using System;
using Cameras;
using Connection;
using UnityEngine;
using Utilities;

namespace Drive
{
    public class KeyboardInputMockRollCommandStreamingAdapterBehaviour : MonoBehaviour, IForceBandAdapter, IRollCommandStreamingAdapter
    {
        [SerializeField]
        private float _targetSpeed = 1.0f;

        /// <summary>
        /// Cached on first use from the ForceBandRollCommandStreamingAdapterBehaviour singleton;
        /// while that lookup returns null nothing is cached, and the lookup repeats on the next
        /// access.
        /// </summary>
        private IRollCommandStreamingAdapter _rollCommandAdapter;
        private float _heading;
        private float _speed;
        /// <summary>
        /// Created in Awake and reused every frame, because it remembers whether a zero-speed
        /// command was already sent.
        /// </summary>
        private MockRollCommandEventArgsBuilder _rollCommandEventArgBuilder;

        private IRollCommandStreamingAdapter RollCommandAdapter
        {
            get
            {
                if (_rollCommandAdapter == null)
                {
                    _rollCommandAdapter = SingletonBehaviour<ForceBandRollCommandStreamingAdapterBehaviour>.Instance;
                }
                return _rollCommandAdapter;
            }
        }

        void Awake()
        {
            _rollCommandEventArgBuilder = new MockRollCommandEventArgsBuilder();
        }

        void Start()
        {
            // The cast succeeds only for the concrete singleton type; if no instance exists yet,
            // registration is skipped.
            var forceBandStreamingAdapter = RollCommandAdapter as ForceBandRollCommandStreamingAdapterBehaviour;
            if (forceBandStreamingAdapter != null)
            {
                forceBandStreamingAdapter.SetRollCommandStreamingAdapter(this);
            }
        }

        void Update()
        {
            EvaluateKeyboardInput();
            // Evaluation runs first, so the command sent this frame carries this frame's keys.
            SendRollCommand();
        }

        private void SendRollCommand()
        {
            if (RollCommandReceived != null)
            {
                var rollCommandEventArgs = _rollCommandEventArgBuilder.GetRollCommandEventArgs(_speed, _heading);
                // Null means the speed is zero and a zero command was already sent, so nothing is
                // raised.
                if (rollCommandEventArgs != null)
                {
                    RollCommandReceived(this, rollCommandEventArgs);
                }
            }
        }

        private void EvaluateKeyboardInput()
        {
            var cameraProvider = SingletonBehaviour<CameraProviderBehaviour>.Instance;
            // When no camera provider exists, heading and speed keep their values from the last
            // frame.
            if (cameraProvider != null)
            {
                var cameraForward = (cameraProvider.PathingCamera != null)? cameraProvider.PathingCamera.transform.forward : cameraProvider.GameCamera.transform.forward;
                var cameraRight = (cameraProvider.PathingCamera != null)? cameraProvider.PathingCamera.transform.right : cameraProvider.GameCamera.transform.right;
                
                var inputDirection = Vector3.zero;
                if (Input.GetKey(KeyCode.UpArrow))
                {
                    inputDirection += cameraForward;
                }
                if (Input.GetKey(KeyCode.DownArrow))
                {
                    inputDirection -= cameraForward;
                }
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    inputDirection += cameraRight;
                }
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    inputDirection -= cameraRight;
                }

                // Opposite keys cancel out: Up with Down leaves a zero vector and counts as no
                // input.
                if (inputDirection.sqrMagnitude > 0)
                {
                    _heading = GetHeadingFromInputDirection(inputDirection, cameraForward);
                    _speed = _targetSpeed;
                }
                else
                {
                    _heading = 0;
                    _speed = 0;
                }
            }

        }

        /// <summary>
        /// Heading in whole degrees, measured clockwise from the flattened camera forward. With
        /// forward (0,0,1), Right gives angle 90 and cross y -1, so the heading is 90. Left gives
        /// cross y 1, so 360 - 90 = 270.
        /// </summary>
        private int GetHeadingFromInputDirection(Vector3 inputDirection, Vector3 cameraForward)
        {
            // Zeroing y keeps the angle in the ground plane when the camera is tilted.
            cameraForward.y = 0;
            inputDirection.y = 0;
            var heading = (int)Vector3.Angle(cameraForward, inputDirection);
            var cross = Vector3.Cross(inputDirection, cameraForward);
            if (cross.y > 0)
            {
                heading = 360 - heading;
            }

            return heading;
        }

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

        public event EventHandler<RollCommandEventArgs> RollCommandReceived;
        public event EventHandler<EventArgs> BeganListening;
    }
}
