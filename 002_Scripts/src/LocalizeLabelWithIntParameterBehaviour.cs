/*
 * At Start, fills the label with the localized text for a key, formatted with one integer.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeLabelWithIntParameterBehaviour : MonoBehaviour
{
  [SerializeField] private int _parameter;
  [SerializeField] private string _localizationKey;
  [SerializeField] private Text _textLabel;

  private void Start()
  {
    string localizedString = Localization.LocalizationUtility.GetLocalizedString(_localizationKey);

    // If formatting throws, the exception is logged and the unformatted localized string is shown.
    try
    {
      localizedString = string.Format(localizedString, _parameter);
    }
    catch (System.Exception e)
    {
      Debug.LogException(e);
    }

    _textLabel.text = localizedString;
  }
}
