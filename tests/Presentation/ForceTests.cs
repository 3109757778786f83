/*
 * Tests for force-band features. They cover rotation streaming applied to objects and a reticle,
 * push gestures that launch pooled force effects and shove bodies, gestures that kick particles
 * and blast a body, and the look-at and focus training reporters. Band data comes from BandRig,
 * either a connection or gesture listening, and time advances through EngineHost frames or
 * RunUntil. The Angle helper compares rotations and is shared for rotation assertions.
 */
using System.Collections.Generic;
using Cameras;
using Connection;
using Connection.Behaviours;
using ForceAffected;
using ForceEffects;
using Gestures;
using ModulePresentationV2;
using ParticlePlayground;
using Scripts.ForceTraining;
using UnityEngine;
using Utilities;
using Xunit;

namespace Tests.Presentation
{
    public class ForceTests : EngineTest
    {
        /// <summary>
        /// Returns the angle in degrees between two quaternions. The dot product is divided by both
        /// lengths, taking its absolute value makes q and -q equal, and Min(1) keeps Acos in range
        /// against rounding. Doubling the half-angle gives the factor 360/π. Example: identity
        /// against 90° about Y, (0, 0.7071, 0, 0.7071), gives dot 0.7071, acos π/4, and 90 degrees.
        /// </summary>
        internal static double Angle(Quaternion a, Quaternion b)
        {
            var lengths = System.Math.Sqrt((a.x * a.x + a.y * a.y + a.z * a.z + a.w * a.w) * (b.x * b.x + b.y * b.y + b.z * b.z + b.w * b.w));
            var dot = System.Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) / lengths;
            return System.Math.Acos(System.Math.Min(1.0, dot)) * 360.0 / System.Math.PI;
        }

        private static void AssertSameRotation(Quaternion expected, Quaternion actual)
        {
            // Allows half a degree of difference.
            Assert.True(Angle(expected, actual) < 0.5, "expected " + expected + " but was " + actual);
        }

        [Fact]
        public void ObjectsTurnWithTheBandFromWhereItStartedAndRelativeToAReference()
        {
            BandRig.Connect();
            var stream = Make<ForceBandRotationStreamingAdapterBehaviour>();
            var capture = Make<CaptureForceBandRelativeIdentityRotationOnStartBehaviour>("_rotationStreamingAdapter", stream);
            var cube = new GameObject("Cube").transform;
            Make<ForceBandTransformRotatorBehaviour>("_affectedTransform", cube, "_rotationStreamingAdapter", stream, "_relativeIdentityProvider", capture);
            var reference = new GameObject("Reference").transform;
            // The reference is yawed 90° so the reticle's expected rotation differs visibly from
            // the raw band rotation.
            reference.rotation = Quaternion.Euler(0f, 90f, 0f);
            var reticle = new GameObject("Reticle").transform;
            var relative = Make<RelativeForceBandQuaternionProviderBehaviour>("_relativeTransform", reference, "_rotationStreamingAdapter", stream);
            Make<ForceBandReticleBehaviour>("_reticleTransform", reticle, "_relativeQuaternionProvider", relative);
            var samples = new List<Quaternion>();
            stream.RotationDataUpdated += (s, e) => samples.Add(e.Rotation);

            stream.StartListening();
            RunUntil(() => samples.Count == 1, "the first rotation");
            // The first sample is captured as the zero point, so the cube starts at identity.
            AssertSameRotation(Quaternion.identity, cube.rotation);

            RunUntil(() => samples.Count >= 10, "the band turning");
            var latest = samples[samples.Count - 1];
            // The band must have turned more than a degree, or the relative checks below would
            // pass trivially.
            Assert.True(Angle(samples[0], latest) > 1.0, "the band turns");
            // The cube follows the band relative to its first sample, and the reticle follows it
            // relative to the reference.
            AssertSameRotation(Quaternion.Inverse(samples[0]) * latest, cube.rotation);
            AssertSameRotation(Quaternion.Inverse(reference.rotation) * latest, reticle.rotation);
        }

        [Fact]
        public void APushLaunchesAPooledForceThatShovesWhatItReachesAndAPullPutsThingsBack()
        {
            BandRig.ListenForGestures();
            var camera = Add<PathCameraBehaviour>(new GameObject("PathCamera"));
            Make<CameraProviderBehaviour>("_pathingCamera", camera);
            var push = Make<ForcePushGestureReporterBehaviour>();
            var pull = Make<ForcePullGestureReporterBehaviour>();
            var renderer = Add<MeshRenderer>(new GameObject("Renderer"));
            renderer.material = new Material(Shader.Find("Distortion"));
            var effect = new GameObject("Force");
            Add<SphereCollider>(effect);
            Add<PhysicalForceEffectBehaviour>(effect, "_forceMagnitudeCurve", AnimationCurve.Linear(0f, 1f, 1f, 0f),
                "_forceMagnitudeMultiplier", 4f, "_speed", 10f, "_maxDistance", 10f, "_effectRenderer", renderer);
            // The spawner copies the force object into a pool of two, launched on each reported
            // push.
            Make<ForcePushEffectSpawnerBehaviour>("_forcePushGestureReporter", push, "_sourceForceEffectObject", effect, "_initialPoolSize", 2);
            var crate = new GameObject("Crate");
            crate.transform.position = new Vector3(0f, 0f, 5f);
            var body = Add<Rigidbody>(crate);
            body.useGravity = false;
            Add<BoxCollider>(crate);
            Add<MoveRigidBodyForceReceiverBehaviour>(crate);
            Make<ResetPositionAndRotationOnGestureBehaviour>("_rigidBody", body, "_gestureReporter", pull);
            EngineHost.RunFrame();

            BandRig.Gesture("forcepush", push);
            RunUntil(() => body.velocity.z > 0f, "the force reaching the crate");
            // A z speed near 2 fits the linear curve's value of 0.5 times the multiplier 4 at 5 of
            // the 10 units. The effect pushes straight along z, so x must stay exactly 0.
            Assert.InRange(body.velocity.z, 1.5f, 2.5f);
            Assert.Equal(0f, body.velocity.x);

            EngineHost.RunFrames(10);
            BandRig.Gesture("forcepull", pull);
            // Right after the pull, the crate must be back at its starting position within 0.1.
            DriveTests.AssertNear(new Vector3(0f, 0f, 5f), crate.transform.position, 0.1f);
        }

        [Fact]
        public void AReportedGestureKicksTheParticlesThenLetsThemSettleAndBlastsTheBodyAwayFromTheCamera()
        {
            BandRig.ListenForGestures();
            var push = Make<ForcePushGestureReporterBehaviour>();
            var particles = Make<PlaygroundParticlesC>();
            var manipulator = new ManipulatorObjectC();
            particles.manipulators.Add(manipulator);
            Make<AdjustManipulatorStrengthOnGestureReportedBehaviour>("_playground", particles, "_gestureReporter", push,
                "_minStrength", 5f, "_particleVelocityMaxValue", 8f, "_particleVelocityMinValue", 2f, "_effectTime", 1f);
            var camera = new GameObject("Camera").transform;
            var body = Add<Rigidbody>(new GameObject("Box"));
            body.useGravity = false;
            // Four units ahead of the camera at the origin, so away from the camera means +z.
            body.transform.position = new Vector3(0f, 0f, 4f);
            Make<ForceBandRigidBodyAffectorBehaviour>("_rigidBody", body, "_gestureReporter", push, "_cameraTransform", camera);

            BandRig.Gesture("forcepush", push);
            // Straight after the push: strength 50 and particle speed at the 8 maximum.
            Assert.Equal(new[] { 50f, 8f }, new[] { manipulator.strength, manipulator.property.velocity.z });
            Assert.True(body.velocity.z > 0f && body.velocity.y > 0f, "blown away from the camera and lifted: " + body.velocity);

            EngineHost.RunFrames(30);
            // Thirty frames later the particle speed has fallen to its 2 minimum while strength
            // stays 50; after thirty more, strength drops to its 5 minimum.
            Assert.Equal(new[] { 50f, 2f }, new[] { manipulator.strength, manipulator.property.velocity.z });
            EngineHost.RunFrames(30);
            Assert.Equal(new[] { 5f, 2f }, new[] { manipulator.strength, manipulator.property.velocity.z });
        }

        [Fact]
        public void TheLookAtBoxesModuleReportsWhileTheDeviceLooksAtTheBoxes()
        {
            // The platform is set to iPhone so the gyro controller runs on the device path.
            EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            var gyro = Add<GyroControllerBehaviour>(new GameObject("Camera"), "_rotationRate", 50f);
            var prefab = EngineHost.CreatePrefab("LookAtBoxes");
            var reporter = Add<global::ForceTraining.DeviceLookingAtBoxesReporterBehaviour>(prefab);
            Add<LookAtBoxesModuleBehaviour>(prefab, "_lookAtBoxesReporter", reporter, "_endConditions", new ConditionsV2.AbstractActiveConditionBehaviour[0]);
            var factory = Make<LookAtBoxesModuleFactoryBehaviour>("_viewPrefab", prefab.GetComponent<LookAtBoxesModuleBehaviour>(), "_gyroController", gyro);
            factory.Show();
            var reports = 0;
            // Subscribes to the reporter found in the scene after Show, not the one added to the
            // prefab.
            UnityEngine.Object.FindObjectOfType<global::ForceTraining.DeviceLookingAtBoxesReporterBehaviour>().Reported += (s, e) => reports++;

            EngineHost.RunFrames(5);
            Assert.Equal(0, reports);
            // Rolling the gyro attitude -90° about Z and running twenty frames should turn the
            // view onto the boxes and start reports.
            EngineHost.SetGyroAttitude(Quaternion.Euler(0f, 0f, -90f));
            EngineHost.RunFrames(20);
            Assert.True(reports > 0);
        }

        [Fact]
        public void LookingAtTheTargetReportsOnceAndFocusReportsAfterItsDuration()
        {
            var camera = Make<Camera>();
            var target = Add<BoxCollider>(new GameObject("Target")).gameObject;
            // The target is put on layer 9 and placed along +X, out of view of the default +Z
            // camera until the camera turns.
            target.layer = 9;
            target.transform.position = new Vector3(10f, 0f, 0f);
            var looked = 0;
            var focused = 0;
            Make<global::ForceTraining.ReportOnLookingAtTargetBehaviour>("_forceCamera", camera, "_target", target).Reported += (s, e) => looked++;
            Make<global::ForceTraining.ReportOnFocusOnTargetForDurationBehaviour>("_forceCamera", camera, "_target", target, "_focusDuration", 0.5f).Reported += (s, e) => focused++;

            EngineHost.RunFrames(10);
            // Yawing 90° points the camera along +X, straight at the target.
            camera.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            EngineHost.RunFrames(20);
            // Looking is reported once; 0.5 s of focus has not yet passed.
            Assert.Equal(new[] { 1, 0 }, new[] { looked, focused });
            EngineHost.RunFrames(10);
            // Looking is still reported only once, and focus has now fired.
            Assert.Equal(1, looked);
            Assert.True(focused > 0);
        }
    }
}
