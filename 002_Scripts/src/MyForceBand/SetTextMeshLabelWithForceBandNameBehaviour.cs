/*
 * Writes the saved Force Band name into a UI Text once, in Start, using a serialized format string
 * whose {0} receives the name. When no name is saved, the label keeps the text it already had.
 */
using Settings;
using UnityEngine;
using UnityEngine.UI;

namespace MyForceBand {
    /// <summary>
    /// Set text label with the connected forceband name
    /// </summary>
    public class SetTextMeshLabelWithForceBandNameBehaviour : MonoBehaviour
    {
        [Attributes.Require]
        [SerializeField]
        private Text _label;
        private IForceBandNamePrefManager _namePrefManager;

        [SerializeField]
        private string _format = "Connected to {0}/'s Force Band!";

        private IForceBandNamePrefManager NamePrefManager
        {
            get
            {
                // The manager is looked up from the singleton once and then reused.
                if (_namePrefManager == null)
                {
                    _namePrefManager = MyForceBandNamePrefManagerBehaviour.Instance;
                }
                return _namePrefManager;
            }
        }

        private void Start()
        {
            if (NamePrefManager.HasName)
            {
                _label.text = string.Format(_format, NamePrefManager.MyForceBandName);
            }
        }
    }
}
