using System;
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public interface IAdjustedHeadingProvider
    {
        /// <summary>
        /// Raised whenever a new heading adjusted by calibration is computed.
        /// </summary>
        event EventHandler<MovementDataUpdatedEventArgs> AdjustedHeadingUpdated;
        void Cleanup();
        /// <summary>
        /// Marks that the next readings should calibrate the given direction.
        /// </summary>
        void SetNeedsCalibration(AdjustedHeadingCalibrationDirection calibrationDirection);
        /// <summary>
        /// Reuses a stored forward calibration instead of asking the user to calibrate again.
        /// </summary>
        void ApplyCachedAverageForwardCalibration();
    }

    public interface IBreakProvider
    {
        bool IsBreaking { get; }
    }

    /// <summary>
    /// Internal: switches a velocity source between user control and auto driving toward a
    /// waypoint.
    /// </summary>
    internal interface IDriveModeSwitcher : IVelocityProvider, ICleanable
    {
        /// <summary>
        /// Acceleration and maxSpeed limit the approach to the waypoint, in world units.
        /// </summary>
        void StartAutoDriving(Vector3 waypoint, float acceleration, float maxSpeed);
    }

    public interface IGroundCheckProvider
    {
        bool IsGrounded { get; }
    }

    public interface IGyroProvider
    {
        Vector3 EulerAngles { get; }
    }

    /// <summary>
    /// Directions are DriveDirection flags; remove and add work bit by bit on the current mask.
    /// </summary>
    public interface IMovementRestrictable
    {
        /// <summary>
        /// Sets the current allowed directions.
        /// </summary>
        void SetAllowedDirections(DriveDirection allowedDirection);

        /// <summary>
        /// Removes the specified directions from current allowed directions.
        /// </summary>
        void RemoveAllowedDirections(DriveDirection directionsToRemove);

        /// <summary>
        /// Adds the specified directions to current allowed directions.
        /// </summary>
        void AddAllowedDirections(DriveDirection directionsToAdd);
    }

    /// <summary>
    /// Velocity provider whose output is limited to the allowed direction flags.
    /// </summary>
    public interface IRestrictedVelocityProvider : IVelocityProvider, ICleanable
    {
        /// <summary>
        /// Sets the current allowed directions.
        /// </summary>
        void SetAllowedDirections(DriveDirection allowedDirections);
    }

    /// <summary>
    /// Velocity is settable, so callers can override or zero the current motion.
    /// </summary>
    public interface IVelocityProvider : ICleanable
    {
        Vector3 Velocity { get; set; }
    }
}
