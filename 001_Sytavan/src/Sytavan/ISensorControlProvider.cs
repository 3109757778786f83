namespace Sytavan
{
    /// <summary>
    /// A toy that streams sensor data through its SensorControl.
    /// </summary>
    public interface ISensorControlProvider
    {
        SensorControl SensorControl { get; }
    }
}
