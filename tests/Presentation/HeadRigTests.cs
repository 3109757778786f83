/*
 * Drives a droid's head rig from a gravity-free body whose velocity the tests set. The head must
 * sit on the body, face its travel, pitch with speed, roll through a turn and, once the body
 * stops, turn toward the camera. BuildHead wires the shared parts, and each test reads the pitch
 * or roll part it returns.
 */
using Scripts.Drive.ModelControl;
using UnityEngine;
using Xunit;

namespace Tests.Presentation
{
    public class HeadRigTests : EngineTest
    {
        private Rigidbody _body;
        private Transform _head;

        /// <summary>The droid's body, and its head rig: follow on the root, pitch and roll below it.</summary>
        private T BuildHead<T>() where T : Component
        {
            _body = Add<Rigidbody>(new GameObject("Body"));
            // Gravity is off so the velocity each test sets stays level and constant, and only the
            // heading and speed the rig sees change.
            _body.useGravity = false;
            var camera = new GameObject("Camera").transform;
            camera.position = new Vector3(0f, 2f, -5f);
            _head = Make<HeadTrackAndFollow>("_BB8Body", _body.transform, "_camera", camera, "_stationaryTimeOut", 1f).transform;
            var part = new GameObject("Part");
            // The part sits under the head root, so its local angles hold only its own pitch or
            // roll, while the follow rotation is read from _head.
            part.transform.SetParent(_head, false);
            var control = Add<T>(part);
            SetField(control, "_rigidbody", _body);
            return control;
        }

        [Fact]
        public void TheHeadRidesOnTheBodyFacesItsTravelLeansWithSpeedAndTurnsToTheCameraOnceStill()
        {
            var pitch = BuildHead<HeadPitchControl>();
            _body.velocity = new Vector3(2f, 0f, 0f);

            EngineHost.RunFrames(100);
            Assert.Equal(_body.transform.position, _head.position);
            DriveTests.AssertNear(Vector3.right, _head.forward, 0.05f);
            Assert.InRange(pitch.transform.localEulerAngles.x, 11f, 13f);

            _body.velocity = Vector3.zero;
            // The head keeps its travel heading through the first 40 still frames. After 110 more
            // it must be within 10.5 degrees of Vector3.back, the direction from the body at the
            // origin to the camera at z = -5.
            EngineHost.RunFrames(40);
            DriveTests.AssertNear(Vector3.right, _head.forward, 0.05f);
            EngineHost.RunFrames(110);
            Assert.InRange(Vector3.Angle(Vector3.back, _head.forward), 0f, 10.5f);
        }

        [Fact]
        public void TheHeadLeansIntoATurn()
        {
            var roll = BuildHead<HeadRollControl>();

            for (var frame = 0; frame < 100; frame++)
            {
                // The heading turns 1.8 degrees a frame, so 100 frames sweep a half circle at a
                // steady speed of 2, and the roll must end between 5 and 45 degrees.
                var angle = frame * 1.8f * Mathf.Deg2Rad;
                _body.velocity = new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * 2f;
                EngineHost.RunFrame();
            }

            Assert.InRange(roll.transform.localEulerAngles.z, 5f, 45f);
        }
    }
}
