/*
 * Settings storage with only inherited behaviour; it differs from its base only in type.
 */
using Settings;

namespace Scripts.Settings
{
    public class EmailAddressSettingStorageBehaviour : AbstractSettingsStorageBehaviour
    {
    }
}
