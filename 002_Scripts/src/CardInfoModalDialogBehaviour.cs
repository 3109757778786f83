/*
 * Shows one card in a full-screen dialog. The card data is filled in through
 * CardDataSetterBehaviour, using static data for text and colour, an icon sprite and a texture.
 * Opening turns the dialog root on, turns a list of other objects off and resets the card
 * manipulator's triggers. Closing reverses the toggles and raises the static CardDismissed event.
 * The dialog closes itself when its animator enters the configured closed state. Once the optional
 * monitor reports, further opening is refused for the rest of the object's life.
 */
using System;
using Attributes;
using CombatTraining;
using InputUtilities;
using ModulePresentationV2;
using UnityEngine;
using Utilities;

/// <summary>
/// Behaviour for functionality of the fullscreen centered card UI, the one where you get close-up look at your card.
/// 
/// Can be opened and set card data by calling SetModalDialogVisibility(true) and then DisplayCardInfo(cardInfo).
/// 
/// Can be closed by SetModalDialogVisibility(false).
/// 
/// Shows either a normal card or a combat training card.
/// 
/// </summary>
public class CardInfoModalDialogBehaviour : MonoBehaviour
{
    [Require]
    [SerializeField]
    private GameObject _cardInfoObjects;

    [SerializeField]
    private System.Collections.Generic.List<GameObject> _objectsToHideWhenOpened;

    [Require]
    [SerializeField]
    private CardDataSetterBehaviour _cardDataSetter;

    [SerializeField]
    [Require]
    private CardIconProviderBehaviour _categoryIconProvider;

    [SerializeField]
    [Require]
    private CardTextureProviderBehaviour _cardTextureProvider;

    [SerializeField]
    [Require]
    private AnimatorUtilities.AnimatorStateChangedReporterBehaviour _animatorStateChangedReporter;

    [SerializeField]
    [Require]
    private ForceAwareness.TapSwipeCardManipulatorBehaviour _tapSwipeCardManipulator;

	[SerializeField]
	private string _closedStateName;

	[SerializeField]
	private ModulePresentationV2.AbstractMonitorBehaviour _preventOpeningCardsReporter;

	public static event EventHandler<EventArgs> CardDismissed;

    public bool ShowCombatTrainingGestures { get; set; }

    public bool ShowCardBackFirst { get; set; }

	public bool IsShowing { get; private set; }

	private int _closeStateNameHash;

	private bool _preventOpeningCards;

	private void Awake()
    {
        // Hiding here also raises CardDismissed, so listeners receive one dismissal at startup.
        SetModalDialogVisibility(false);
        
		RegisterForAnimatorStateChanges();

		if (_preventOpeningCardsReporter != null)
		{
			_preventOpeningCardsReporter.Reported += PreventOpeningCardsReporterOnReported;
		}
	}

	private void PreventOpeningCardsReporterOnReported(object sender, EventArgs eventArgs)
	{
		_preventOpeningCards = true;
	}

	private void RegisterForAnimatorStateChanges()
	{
		// The hash is compared with the short name hash, so _closedStateName must be the bare
		// state name without its layer path.
		_closeStateNameHash = Animator.StringToHash(_closedStateName);

		_animatorStateChangedReporter.StateEntered += _animatorStateChangedReporter_StateEntered;
	}

	private void OnDestroy()
	{
		if(_animatorStateChangedReporter != null)
		{
			_animatorStateChangedReporter.StateEntered -= _animatorStateChangedReporter_StateEntered;
		}

		if (_preventOpeningCardsReporter != null)
		{
			_preventOpeningCardsReporter.Reported -= PreventOpeningCardsReporterOnReported;
		}
	}

	private void _animatorStateChangedReporter_StateEntered(object sender, AnimatorUtilities.AnimatorStateChangedEventArgs e)
	{
		// State entries are ignored while the dialog is hidden, so an already closed dialog does
		// not raise CardDismissed again.
		if (IsShowing)
		{
			if (e.StateInfo.shortNameHash == _closeStateNameHash)
			{
				SetModalDialogVisibility(false);
			}
		}
	}

	public void SetModalDialogVisibility(bool visible)
	{
		// Only opening is blocked, so a card already open can still be closed. No shown code
		// clears the flag once the reporter has set it.
		if (_preventOpeningCards && visible)
		{
			return;
		}

		IsShowing = visible;
		_cardInfoObjects.SetActive(visible);

		if (_objectsToHideWhenOpened != null)
		{
			foreach (GameObject gameObject in _objectsToHideWhenOpened)
			{
				if (gameObject != null)
				{
					gameObject.SetActive(!visible);
				}
			}
		}

        // Raised with a null sender on every hide, including repeated hides of a dialog that is
        // already hidden.
        if (!visible)
        {
            if (CardDismissed != null)
            {
                CardDismissed(null, EventArgs.Empty);
            }
        }
		else
		{
			_tapSwipeCardManipulator.ResetTriggers();
		}
	}
	
	public void DisplayCardInfo(int cardDefID)
	{
		StaticData.ForceAwarenessCardDefinition definition = StaticData.StaticDataProvider.Instance.GetForceAwarenessCardDefinition(cardDefID);
		DisplayCardInfo(definition);
	}

	public void DisplayCardInfo(CombatTrainingMenuItemBehaviour menuItem)
	{
		StaticData.ForceAwarenessCardDefinition definition = menuItem.CardDefinition;
		DisplayCardInfo(definition);
	}

	public void DisplayCardInfo(StaticData.ForceAwarenessCardDefinition cardDef)
	{
		// A null definition leaves the dialog exactly as it was. This also covers the ID overload
		// whenever the provider returns null.
		if (cardDef != null)
		{
			SetModalDialogVisibility(true);

            StaticData.RarityDefinition rarityDefinition = StaticData.StaticDataProvider.Instance.GetRarityDefinition(cardDef.RarityId);
			StaticData.ForceAwarenessCategoryDefinition categoryDefinition = StaticData.StaticDataProvider.Instance.GetForceAwarenessCategoryDefinition(cardDef.CategoryId);

			_tapSwipeCardManipulator.PrepareCardOpening(!ShowCardBackFirst);

			/*
			 * If we're in an interaction log we don't have a combat training card definition. Otherwise the call to
			 * DisplayCardInformation below would always default to CombatTrainingCardState because we had no combat
			 * training card definition.
			 */
			if (cardDef.CombatTrainingDef == null || ShowCombatTrainingGestures == false)
            {
                // The normal layout is used when there is no combat training data or gestures are
                // turned off. The last argument still tells the setter whether that data exists.
                _cardDataSetter.SetNormalCard(cardDef.Name, cardDef.FirstAppearance, cardDef.Affiliations, 
                    cardDef.Connections, cardDef.FunFact, _categoryIconProvider.GetCardIconSprite(categoryDefinition.IconPath), 
                    rarityDefinition.Color, _cardTextureProvider.GetTexture(cardDef.ImagePath), cardDef.CombatTrainingDef != null);
            }
            else
			{
                // The weapon layout is reached only when the card has a combat training definition
                // and ShowCombatTrainingGestures is true.
                _cardDataSetter.SetWeaponCard(cardDef.CombatTrainingDef, cardDef.Name, _categoryIconProvider.GetCardIconSprite(categoryDefinition.IconPath), 
                    rarityDefinition.Color, _cardTextureProvider.GetTexture(cardDef.ImagePath));
			}
		}
	}

    public void SetTouchControlEnabled(bool _isEnabled)
    {
        _tapSwipeCardManipulator.IsTouchControlEnabled = _isEnabled;
    }
}
