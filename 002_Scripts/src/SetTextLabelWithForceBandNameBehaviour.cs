/*
 * Fills a UI Text once, in Start, with a localized connection message. If the currently connected
 * toy has the saved Force Band name, the named key's text is formatted with the saved nickname, or
 * with the saved name when there is no nickname. Otherwise the nameless key's text is shown
 * without formatting.
 */
using Scripts.Connection.Behaviours;
using Localization;
using Scripts.Connection;
using Settings;
using UnityEngine;

/// <summary>
/// Set text label with the connected forceband name
/// </summary>
public class SetTextLabelWithForceBandNameBehaviour : MonoBehaviour
{
    [SerializeField]
    [Attributes.Require]
    private UnityEngine.UI.Text _label;
    private IForceBandNamePrefManager _namePrefManager;

    [SerializeField]
    private string _namelessLocalizationKey = "CONNECTED";
    [SerializeField]
    private string _namedLocalizationKey = "CONNECTED TO";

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

    private IConnectionAdapter ConnectionAdapter
    {
        get
        {
            return AbstractConnectionAdapterBehaviour.Instance;
        }
    }

    private void Start()
    {
        if (ConnectedForcebandIsMyForceBand())
        {
            if (NamePrefManager.HasNickName)
            {
                // The localized named string needs a {0} placeholder; with saved name "B1", a
                // connected toy named "B1" and nickname "N", {0} becomes "N".
                _label.text = string.Format(LocalizationUtility.GetLocalizedString(_namedLocalizationKey), NamePrefManager.MyForceBandNickName);
            }
            else
            {
                _label.text = string.Format(LocalizationUtility.GetLocalizedString(_namedLocalizationKey), NamePrefManager.MyForceBandName);
            }
        }
        else
        {
            _label.text = LocalizationUtility.GetLocalizedString(_namelessLocalizationKey);
        }
    }

    private bool ConnectedForcebandIsMyForceBand()
    {
        // Short-circuits in order: no saved name, or no connected toy, gives false before any
        // names are compared.
        return NamePrefManager.HasName 
            && ConnectionAdapter.ForceBandToy != null 
            && ConnectionAdapter.ForceBandToy.Name == NamePrefManager.MyForceBandName;
    }
}
