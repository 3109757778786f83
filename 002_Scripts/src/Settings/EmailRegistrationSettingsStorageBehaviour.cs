namespace Settings
{
    /// <summary>
    /// Bool setting whose key and default are set in the inspector.
    /// </summary>
    public class EmailRegistrationSettingsStorageBehaviour : AbstractSettingsStorageBehaviour
    {
    }
}
