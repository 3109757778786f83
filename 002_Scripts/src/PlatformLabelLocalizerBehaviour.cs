using System.Collections.Generic;
using Scripts.LocalizationScripts.Localization;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class PlatformLabelLocalizerBehavior : MonoBehaviour
{
  [SerializeField] private string m_defaultKey;
  [SerializeField] private List<PlatformLocalizationSetting> m_platformLocalizations = new List<PlatformLocalizationSetting>();

  private void Start()
  {
    I2LocalizationPluginStrategy plugin = new I2LocalizationPluginStrategy();
    Localizer localizer = new Localizer();
    localizer.Strategy = plugin;

    Text label = GetComponent<Text>();

    // Without a default key the label keeps its designed text, even if a platform entry would
    // match.
    if (label != null && (m_defaultKey != null && m_defaultKey != string.Empty))
    {
      string localizedString = localizer.Localize(m_defaultKey);

      // Every entry is checked and the last one matching the running platform wins, so list order
      // decides between duplicates.
      foreach (PlatformLocalizationSetting setting in m_platformLocalizations)
      {
        if (Application.platform == setting.Platform)
        {
          localizedString = localizer.Localize(setting.Key);
        }
      }

      // An empty lookup result leaves the designed label text in place rather than blanking it.
      if (!string.IsNullOrEmpty(localizedString)) label.text = localizedString;
    }
  }
}

/// <summary>
/// A "Localization Key" and Runtime Platform pair.  It will attempt to look up the translation
/// for the given locale key, and will use that as the label.
/// </summary>
[System.Serializable]
public class PlatformLocalizationSetting
{
  [SerializeField] private RuntimePlatform m_platform;
  [SerializeField] private string m_key;

  public RuntimePlatform Platform
  {
    get { return m_platform; }
  }

  public string Key
  {
    get { return m_key; }
  }
}
