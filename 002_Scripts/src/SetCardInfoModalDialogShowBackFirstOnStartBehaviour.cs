/*
 * Copies the serialized show-card-back-first flag onto the assigned card info modal dialog once,
 * in Start.
 */
using UnityEngine;

/// <summary>
/// Behaviour for setting CardInfoModalDialogBehaviour's ShowCardBackFirst.
/// </summary>
public class SetCardInfoModalDialogShowBackFirstOnStartBehaviour : MonoBehaviour
{
    [SerializeField]
    [Attributes.Require]
    private CardInfoModalDialogBehaviour _cardInfoModalDialog;

    [SerializeField]
    private bool _showCardBackFirst;

    private void Start()
    {
        _cardInfoModalDialog.ShowCardBackFirst = _showCardBackFirst;
    }
}
