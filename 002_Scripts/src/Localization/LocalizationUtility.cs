/*
 * Looks up a term through the I2 Localization plugin. When the result is null or empty, it returns
 * the key itself.
 */
using I2.Loc;

namespace Localization
{
    public static class LocalizationUtility
    {
        public static string GetLocalizedString(string key)
        {

            string result = ScriptLocalization.Get(key);

            if (string.IsNullOrEmpty(result))
            {
                result = key;
            }

            return result;
        }
    }
}
