namespace ConditionsV2
{
    /// <summary>
    /// Codes passed as an active condition's resolution code to say on which thread it reports.
    /// An AbstractActiveConditionBehaviour replaces the code with its inspector resolution.
    /// </summary>
    public static class ConditionableThreadMode
    {
        /// <summary>
        /// Reports on the main thread, where the engine's objects may be used.
        /// </summary>
        public const int MAIN_THREAD = 0;
    }
}
