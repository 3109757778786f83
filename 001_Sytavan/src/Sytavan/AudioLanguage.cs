namespace Sytavan
{
    /// <summary>
    /// The language of the audio pack on a toy, sent as its number. The languages from ENGLISH to
    /// KOREAN are contiguous, starting at 1, so that a list index plus one gives the language.
    /// </summary>
    public enum AudioLanguage
    {
        UNKNOWN = 0,
        ENGLISH = 1,
        FRENCH = 2,
        ITALIAN = 3,
        GERMAN = 4,
        SPANISH = 5,
        JAPANESE = 6,
        SIMPLIFIED_CHINESE = 7,
        KOREAN = 8
    }
}
