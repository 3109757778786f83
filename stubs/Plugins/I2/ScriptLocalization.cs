// Stand-in for the I2 Localization plug-in's ScriptLocalization: the static lookup used from
// scripts.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        /// <summary>
        /// Same lookup as LocalizationManager.GetTermTranslation: null for an unknown term.
        /// </summary>
        public static string Get(string Term)
        {
            return LocalizationManager.GetTermTranslation(Term);
        }
    }
}
