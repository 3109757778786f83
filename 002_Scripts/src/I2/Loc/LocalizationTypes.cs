/*
 * Declares localization value types: a byte-backed translation flag, a translation request record,
 * and spreadsheet-update and term-type enums whose first member is the zero default.
 */
namespace I2.Loc
{
    public enum TranslationFlag : byte
    {
        AutoTranslated_Normal = 1,
        AutoTranslated_Touch = 2,
        /// <summary>
        /// 255 sets all eight bits, so it also includes Normal (1) and Touch (2).
        /// </summary>
        AutoTranslated_All = 255
    }

    public struct TranslationRequest
    {
        public string Term;
        public string Text;
        public string LanguageCode;
        public string[] TargetLanguagesCode;
        public string[] Results;
    }

    public enum eSpreadsheetUpdateMode
    {
        None,
        Replace,
        Merge,
        AddNewTerms
    }

    public enum eTermType
    {
        Text,
        Font,
        Texture,
        AudioClip,
        GameObject,
        Sprite,
        Material,
        Object
    }
}
