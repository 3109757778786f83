/*
 * Exposes one read-write flag telling whether touch drive is enabled.
 */
namespace Settings
{
    public interface ITouchDrivePersistable
    {
        bool IsTouchDriveEnabled { get; set; }
    }
}
