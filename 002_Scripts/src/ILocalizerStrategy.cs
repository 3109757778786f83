/// <summary>
/// Strategy contract that maps original text to a localized string.
/// </summary>
public interface ILocalizerStrategy
{
    string Localize(string originalText);
}
