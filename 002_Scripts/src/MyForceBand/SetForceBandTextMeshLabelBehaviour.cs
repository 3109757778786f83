/*
 * Shows the saved band name after a prefix on a TextMesh. The label is set at Start and updated on
 * each ForceBandNameUpdated event.
 */
using UnityEngine;
using Settings;
using Attributes;

namespace MyForceBand
{
  public class SetForceBandTextMeshLabelBehaviour : MonoBehaviour
  {
    [SerializeField, Require] private TextMesh _textMeshLabel;
    [SerializeField, Require] private string _prefix = "Name: ";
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
      _textMeshLabel.text = _prefix + NamePrefManager.MyForceBandName;
      NamePrefManager.ForceBandNameUpdated += NamePrefManager_ForceBandNameUpdated;
    }

    private void NamePrefManager_ForceBandNameUpdated(object sender, ForceBandNameUpdatedEventArgs e)
    {
      // Unlike Start, this uses the name from the event arguments; for example, with the default
      // prefix and name X the label reads Name: X.
      _textMeshLabel.text = _prefix + e.Name;
    }

    private void OnDestroy()
    {
      // Checks the cached field, so destruction never triggers a new Instance lookup.
      if (_namePrefManager != null)
      {
        _namePrefManager.ForceBandNameUpdated -= NamePrefManager_ForceBandNameUpdated;
      }
    }
  }
}
