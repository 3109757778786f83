/*
 * Fills the back of a weapon card in one of two layouts: a single-gesture layout, or a double
 * layout filled by calling the spot-1 setter and then the spot-2 setter. Each gesture setter
 * toggles which layout object is active, writes the localized gesture description, and takes a
 * gesture object from the provider that it parents under the matching spot. Text scalers are refit
 * after their text changes. Single scalers refit after the single description, double scalers only
 * after spot 2, and main scalers after the name, so spot 1 must be set before spot 2 for both
 * double descriptions to be fitted.
 */
using CombatTraining;
using UI;
using UnityEngine;

/// <summary>
/// Fills the back of a weapon card with gesture descriptions, gesture objects and a name.
/// </summary>
public class CardWeaponBackDataSetterBehaviour : MonoBehaviour {

    [SerializeField]
    private GameObject _singleGameObject;
    [SerializeField]
    private Transform _singleGesttureSpot;
    [SerializeField]
    private TextMesh _singleGestureDescription;

    [SerializeField]
    private TextMeshContentScalerBehaviour[] _singleScalers;

    [SerializeField]
    private TextMesh _doubleGestureSpot1Description;
    [SerializeField]
    private TextMesh _doubleGestureSpot2Description;
    [SerializeField]
    private GameObject _doubleGameObject;
    [SerializeField]
    private Transform _doubleGestureSpot1;
    [SerializeField]
    private Transform _doubleGestureSpot2;

    [SerializeField]
    private TextMeshContentScalerBehaviour[] _doubleScalers;

    [SerializeField]
    private TextMesh _nameFeild;

    [SerializeField]
    private TextMeshContentScalerBehaviour[] _mainScalers;

    /// <summary>
    /// May be left unassigned; PlaceGestureObject checks it before use.
    /// </summary>
    [SerializeField]
    private CombatTrainingGestureFromKeyProviderBehaviour _gestureProvider;

    public void SetSingleGesture(StaticData.CombatTrainingGestureDefinition gestureDefinition) {
        _singleGameObject.SetActive(true);
        _doubleGameObject.SetActive(false);
        _singleGestureDescription.text = Localization.LocalizationUtility.GetLocalizedString(gestureDefinition.GestureDescriptionKey);

        foreach (var x in _singleScalers)
        {
            x.FitContent();
        }

        PlaceGestureObject(gestureDefinition, _singleGesttureSpot);
    }

    public void SetDoubleGestureSpot1(StaticData.CombatTrainingGestureDefinition gestureDefinition) {
        _singleGameObject.SetActive(false);
        _doubleGameObject.SetActive(true);
        _doubleGestureSpot1Description.text = Localization.LocalizationUtility.GetLocalizedString(gestureDefinition.GestureDescriptionKey);

        PlaceGestureObject(gestureDefinition, _doubleGestureSpot1);
    }

    public void SetDoubleGestureSpot2(StaticData.CombatTrainingGestureDefinition gestureDefinition)
    {
        _singleGameObject.SetActive(false);
        _doubleGameObject.SetActive(true);
        _doubleGestureSpot2Description.text = Localization.LocalizationUtility.GetLocalizedString(gestureDefinition.GestureDescriptionKey);

        PlaceGestureObject(gestureDefinition, _doubleGestureSpot2);

        // Refitting happens here and not in the spot-1 setter, so both double descriptions are in
        // place when the scalers run.
        foreach (var x in _doubleScalers)
        {
            x.FitContent();
        }
    }

    void PlaceGestureObject(StaticData.CombatTrainingGestureDefinition gestureDefinition, Transform parent) {
        // Without a provider only an error is logged, leaving the description text shown with no
        // gesture object under the spot.
        if (_gestureProvider != null) {
            var temp = _gestureProvider.GetGestureObject(gestureDefinition.GesturePath);
            temp.SetActive(true);
            temp.transform.SetParent(parent);
            // SetParent keeps the world position by default, so the local position is reset
            // afterwards to sit the object at the spot's origin, turned 180 degrees about Y
            // relative to it.
            temp.transform.localPosition = Vector3.zero;
            temp.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
        else {
            Debug.LogError("PlaceGestureObject called but no gesture provider was set.");
        }
    }

    public void SetName(string name) {
        _nameFeild.text = name;

        foreach (var x in _mainScalers)
        {
            x.FitContent();
        }
    }
}
