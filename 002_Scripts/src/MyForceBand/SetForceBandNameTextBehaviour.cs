/*
 * Keeps a UI text showing the saved band name inserted into a format string. The text is set at
 * Start and refreshed on every ForceBandNameUpdated event.
 */
using Attributes;
using Settings;
using UnityEngine;
using UnityEngine.UI;

namespace MyForceBand
{
  public class SetForceBandNameTextBehaviour : MonoBehaviour
  {
    [SerializeField, Require] private Text _text;
    [SerializeField, Require] private string _format = "{0}";
    private IForceBandNamePrefManager _namePrefManager;

    private IForceBandNamePrefManager NamePrefManager
    {
      get
      {
        if (_namePrefManager == null)
        {
          _namePrefManager = MyForceBandNamePrefManagerBehaviour.Instance;
        }

        return _namePrefManager;
      }
    }

    private void Start()
    {
      // With the default format the text is just the name; for example, format Band: {0} with name
      // X gives Band: X. The event is subscribed only after this first write.
      _text.text = string.Format(_format, NamePrefManager.MyForceBandName);
      NamePrefManager.ForceBandNameUpdated += NamePrefManager_ForceBandNameUpdated;
    }

    private void NamePrefManager_ForceBandNameUpdated(object sender, ForceBandNameUpdatedEventArgs e)
    {
      // Reads the manager's current name rather than e.Name.
      _text.text = string.Format(_format, NamePrefManager.MyForceBandName);
    }

    private void OnDestroy()
    {
      if (_namePrefManager != null)
      {
        _namePrefManager.ForceBandNameUpdated -= NamePrefManager_ForceBandNameUpdated;
      }
    }
  }

}
