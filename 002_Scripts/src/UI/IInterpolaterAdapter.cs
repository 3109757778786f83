namespace UI
{
    /// <summary>
    /// Maps linear time to eased time, usually between 0 and 1.
    /// </summary>
    public interface IInterpolaterAdapter
    {
        /// <summary>
        /// Interpolate the time given based on the given
        /// interpolation method being used for ease in/out.
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        float Interpolate(float time);
    }
}
