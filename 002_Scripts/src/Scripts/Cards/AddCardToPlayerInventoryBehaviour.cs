/*
 * On Start, gives the player one copy of a configured card unless a configured tutorial is already
 * finished. It then sets that tutorial's flag in the tutorial progress storage.
 */
using Attributes;
using ConditionsV2;
using ForceAwareness;
using Scripts.Settings.Persistence;
using Settings;
using StaticData;
using UnityEngine;

namespace Scripts.Cards
{
	/// <summary>
	/// Behaviour that adds a card to player inventory on start if the player hasn't finished the given tutorial yet.
	/// </summary>
	public class AddCardToPlayerInventoryBehaviour : MonoBehaviour
	{
		#region Fields

		[Require]
		[SerializeField] private int cardID = default(int);

		[Require]
		[SerializeField] private TutorialProgressMask _tutorial = default(TutorialProgressMask);

		private CardInventorySingletonBehaviour _cardInventory;

		private TutorialProgressStorage _progress = new TutorialProgressStorage();

		#endregion

		#region Properties

		private CardInventorySingletonBehaviour CardInventory
		{
			get
			{
				if (_cardInventory == null)
				{
					_cardInventory = SingletonBehaviour<CardInventorySingletonBehaviour>.Instance;
				}

				return _cardInventory;
			}
		}

		#endregion

		#region Unity Lifecycle

		private ICondition TutorialIsComplete()
		{
			return new HasFinishedTutorialCondition(_tutorial);
		}

		private void Start()
		{
			if (TutorialIsComplete().IsMet == false)
			{
				ICard card;

				// A card already owned has its count raised in place, which requires the stored
				// card to be a CardData for the cast. Otherwise a new CardData is built from the
				// static definition with a count of 1. In both cases the card is then passed to
				// AddCardToInventory.
				if (CardInventory.TryGetCard(cardID, out card))
				{
					((CardData)card).NumOwned++;
				}
				else
				{
					card = new CardData(StaticDataProvider.Instance.GetForceAwarenessCardDefinition(cardID), 1, 1);
				}

				CardInventory.AddCardToInventory(card);

				_progress.Set(_tutorial, true);
			}
		}

		#endregion
	}
}
