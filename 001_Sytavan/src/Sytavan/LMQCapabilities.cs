/*
 * Declares the capability interfaces a toy type can implement, one small interface per feature:
 * absolute or Ackermann steering, drifting, flip and raw-motor driving, lights, audio file
 * playback, capacitive touch input and LMQ animatronics. It also declares the motor mode that LMQ
 * animations take for each motor.
 */
using System;

namespace Sytavan
{
    /// <summary>
    /// The mode sent, lower-cased, for each motor of an LMQ animation, with the same values as the
    /// rawmotor command's modes.
    /// </summary>
    public enum AnimationMotorMode
    {
        Stop,
        Forward,
        Reverse
    }

    public interface IAbsoluteSteerable
    {
        void SteerAbsolute(float angle, float speed);
    }

    public interface IAckermannDrivable
    {
        void DriveAckermann(float steeringAngle, float speed);
    }

    public interface ICapacitiveTouchController
    {
        event EventHandler<CapacitiveTouchReceivedEventArgs> CapacitiveTouchReceived;
    }

    public interface IDriftable
    {
        void Drift(bool enableDrift);
    }

    public interface IFilePlayer
    {
        void PlayAudioFile(ushort startingSector, ForceBandToy.AudioPlaybackMode playbackMode);
    }

    public interface IFlipDrivable
    {
        void EnableFlipDrive(bool enable);
    }

    public interface IHeadLightController
    {
        bool HeadLightsEnabled { get; set; }
    }

    public interface ITailLightController
    {
        bool TailLightsEnabled { get; set; }
    }

    public interface ILMQAnimatronicsController
    {
        /// <summary>
        /// Write-only, so the current idle setting cannot be read back through this interface,
        /// unlike the light properties.
        /// </summary>
        bool IdleAnimationsEnabled { set; }

        /// <summary>
        /// The X positions are ushort and the Y positions byte, so only the horizontal positions
        /// can go above 255.
        /// </summary>
        void AnimateEyes(ushort leftX, byte leftY, ushort rightX, byte rightY, ushort duration);

        void ExecuteAnimationProfile(byte profile);

        /// <summary>
        /// Each side of the suspension gets its own mode and angle, while the single duration
        /// applies to both sides.
        /// </summary>
        void AnimateSuspension(AnimationMotorMode leftMode, AnimationMotorMode rightMode, float leftAngle, float rightAngle, ushort duration);

        void AnimateMouth(AnimationMotorMode motorMode, float angle, ushort duration);
    }

    public interface IRawMotorDrivable
    {
        void DriveWithRawMotors(RawMotorMode leftMode, float leftPower, RawMotorMode rightMode, float rightPower);
    }
}
