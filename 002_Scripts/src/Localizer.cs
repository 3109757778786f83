/*
 * Wraps a swappable translation strategy. With no strategy set, text passes through unchanged.
 */
using Scripts.LocalizationScripts.Localization;

/// <summary>
/// Localizes the text to a set  languages
/// </summary>
public class Localizer
{
    public ILocalizerStrategy Strategy { private get; set; }

    public string Localize(string originalText)
    {
        return Strategy == null ? originalText : Strategy.Localize(originalText);
    }

    /// <summary>
    /// Each read builds a new Localizer with a new I2 strategy, so callers never share an instance.
    /// </summary>
    public static Localizer DefaultLocalizer
    {
        get
        {
            ILocalizerStrategy strategy = new I2LocalizationPluginStrategy();
            var defaultLocalizer = new Localizer
            {
                Strategy = strategy
            };
            return defaultLocalizer;
        }
    }
}
