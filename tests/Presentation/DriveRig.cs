/*
 * Builds the whole drive scene for presentation tests, with key helpers that press or release a
 * key and then advance frames. Build creates the band adapters, a tilted camera with its direction
 * provider, the keyboard roll-command mock and the droid body. It then wires a composite of
 * roll-command, restricted, camera-corrected and avoidance providers into a mode switcher, and
 * hangs a velocity driver on the body that reads the switcher and the gesture reporters. Tests
 * keep the returned rig and use its public fields to steer or inspect those pieces.
 */
using Cameras;
using Connection;
using Connection.Behaviours;
using Drive;
using Gestures;
using Gestures.Behaviours;
using Scripts.Drive;
using UnityEngine;
using Utilities;

namespace Tests.Presentation
{
    /// <summary>
    /// The drive scene as the editor runs it: the band adapters, the keyboard standing in for the
    /// band's roll commands, the camera (looking along +X), the velocity pipeline (roll command, direction limits, camera, avoidance), the gesture
    /// reporters and the droid's body with its velocity driver.
    /// </summary>
    internal sealed class DriveRig
    {
        /// <summary>
        /// Every drive direction combined, so the restricted provider starts with nothing forbidden
        /// until a test narrows it.
        /// </summary>
        public const DriveDirection AllDirections = DriveDirection.Forward | DriveDirection.Backward | DriveDirection.Right | DriveDirection.Left;

        public Camera Camera;
        public Rigidbody Body;
        public RestrictedVelocityProviderBehaviour Restricted;
        public DriveModeSwitcherVelocityProviderBehaviour Switcher;
        public ForcePushGestureReporterBehaviour Push;
        public ForcePullGestureReporterBehaviour Pull;
        public VelocityDriverBehaviour Driver;

        public static DriveRig Build(params AvoidancePoint[] avoidancePoints)
        {
            var rig = new DriveRig();
            EngineTest.Make<ForceBandRollCommandStreamingAdapterBehaviour>();
            EngineTest.Make<ForceBandGestureAdapterBehaviour>();
            rig.Camera = EngineTest.Make<Camera>();
            // Unity applies the X pitch before the Y yaw, so forward is about (0.94, -0.34, 0):
            // the camera looks along +X and down, which is why Forward flattens it.
            rig.Camera.transform.rotation = Quaternion.Euler(20f, 90f, 0f);
            var directions = EngineTest.Add<TransformDirectionProviderBehaviour>(rig.Camera.gameObject);
            // Registered as the game camera, so camera-relative consumers resolve this same
            // camera.
            EngineTest.Make<CameraProviderBehaviour>("_gameCamera", rig.Camera);
            EngineTest.Make<KeyboardInputMockRollCommandStreamingAdapterBehaviour>();
            EngineTest.Make<GyroAdjustedHeadingProviderBehaviour>();

            var bodyObject = new GameObject("Droid");
            rig.Body = EngineTest.Add<Rigidbody>(bodyObject);
            // Without gravity, only the driver's velocity moves the body, so positions measured
            // along Forward show no vertical drop.
            rig.Body.useGravity = false;
            EngineTest.Add<SphereCollider>(bodyObject);
            var ground = EngineTest.Add<GroundCheckBehaviour>(bodyObject);

            rig.Restricted = EngineTest.Make<RestrictedVelocityProviderBehaviour>();
            rig.Restricted.SetAllowedDirections(AllDirections);
            // The avoidance provider gets the body's transform as its actor, so avoidance points
            // are judged against the droid's position.
            var composite = EngineTest.Make<CompositeVelocityProviderBehaviour>("_inputVelocityProviders", new AbstractVelocityProviderBehaviour[]
            {
                EngineTest.Make<RollCommandVelocityProviderBehaviour>(),
                rig.Restricted,
                EngineTest.Make<CameraCorrectedVelocityProviderBehaviour>("_cameraTransformDirectionProvider", directions),
                EngineTest.Make<AvoidanceVelocityProviderBehaviour>("_avoidancePoints", avoidancePoints, "_actorTransform", bodyObject.transform),
            });
            var autoDriver = EngineTest.Make<AutoDriveVelocityProviderBehaviour>();
            // The switcher holds both the auto driver and the composite. Tests read its Velocity
            // and give it waypoints, and the body's transform is passed as the transform it
            // drives.
            rig.Switcher = EngineTest.Make<DriveModeSwitcherVelocityProviderBehaviour>("_autoDriver", autoDriver, "_compositeVelocityProvider", composite, "_driveTransform", bodyObject.transform);

            rig.Push = EngineTest.Make<ForcePushGestureReporterBehaviour>();
            rig.Pull = EngineTest.Make<ForcePullGestureReporterBehaviour>();
            var stop = EngineTest.Make<ForceStopGestureReporterBehaviour>();
            // The driver sits on the body itself and receives the ground check, all three gesture
            // reporters and the switcher.
            rig.Driver = EngineTest.Add<VelocityDriverBehaviour>(bodyObject, "_groundCheck", ground, "_forcePushGesture", rig.Push,
                "_forcePullGesture", rig.Pull, "_forceStopGesture", stop, "_driveModeSwitcher", rig.Switcher);
            // One frame lets the new components start before a test presses keys or reads values.
            EngineHost.RunFrame();
            return rig;
        }

        /// <summary>The camera's forward on the ground plane, where the up arrow drives.</summary>
        public Vector3 Forward
        {
            get
            {
                // Worked example: (0.94, -0.34, 0) loses its y and normalises to (1, 0, 0), the
                // unit ground direction the up arrow is expected to drive.
                var forward = Camera.transform.forward;
                forward.y = 0f;
                return forward.normalized;
            }
        }

        /// <summary>
        /// The key stays pressed after Hold returns; a test must release it, or it keeps feeding
        /// roll commands in later frames.
        /// </summary>
        public static void Hold(KeyCode key, int frames = 10)
        {
            EngineHost.PressKey(key);
            EngineHost.RunFrames(frames);
        }

        public static void Release(KeyCode key, int frames = 10)
        {
            EngineHost.ReleaseKey(key);
            EngineHost.RunFrames(frames);
        }
    }
}
