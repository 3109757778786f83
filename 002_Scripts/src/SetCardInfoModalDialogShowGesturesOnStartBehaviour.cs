/*
 * Copies the serialized show-gestures flag onto the assigned card info modal dialog once, in
 * Start.
 */
using UnityEngine;

/// <summary>
/// Behaviour for setting CardInfoModalDialogBehaviour's ShowCombatTrainingGestures.
/// </summary>
public class SetCardInfoModalDialogShowGesturesOnStartBehaviour : MonoBehaviour
{
    [SerializeField]
    [Attributes.Require]
    private CardInfoModalDialogBehaviour _cardInfoModalDialog;

    [SerializeField]
    private bool _showCombatTrainingGestures;

    private void Start()
    {
        _cardInfoModalDialog.ShowCombatTrainingGestures = _showCombatTrainingGestures;
    }
}
