/*
 * Lists owned cards by category group and keeps one selected item, shown by its thumbnail and
 * name. The selection is synced with the adapter's weapon in both directions. A selection made in
 * this menu is pushed to the adapter with SetWeapon. A WeaponChanged event selects the matching
 * item without pushing it back. _isSettingWeapon and _setSelectedItemOnBand carry state between
 * these two paths. The card dialog opens for the first weapon change and for changes this menu
 * started. Start sums the unique owned-card count from the groups and publishes it through
 * CardCountUpdated.
 */
using System.Collections.Generic;
using Connection;
using Connection.Behaviours;
using UnityEngine;
using UnityEngine.UI;

namespace CombatTraining
{
	public class CombatTrainingMenuBehaviour : MonoBehaviour, IUniqueCardCountProvider
	{
		#region Public Events

		public event System.EventHandler<CardCountUpdatedEventArgs> CardCountUpdated;

		#endregion

		#region Fields

		[SerializeField] private Image _selectedItemThumbnail;

		[SerializeField] private Text _selectedItemName;

		[SerializeField] private Text _ownedItemCount;

		[SerializeField] private CardIconProviderBehaviour _cardIconProvider;

		[SerializeField]
		private CardInfoModalDialogBehaviour _modalDialogBehaviour;

		[SerializeField]
		private List<CombatTrainingMenuCategoryGroupBehaviour> _categoryGroups = new List<CombatTrainingMenuCategoryGroupBehaviour>();

		private ICombatTrainingAdapter _combatTrainingAdapter;
		private CombatTrainingMenuItemBehaviour _selectedItem;
		private int _uniqueCardCount;
		private bool _isInitialWeaponSelection;

		// used for knowing if selection should do the setWeapon or not. This is used for when the current selection is changed through the GUI.
		private bool _setSelectedItemOnBand;

		// This is to prevent recieving the weapon changed event while setting the weapon, because that can cause things to jump around while changing selection.
		private bool _isSettingWeapon;

		#endregion

		/// <summary>
		/// _isSettingWeapon starts true, so SetSelectedItem ignores calls until Awake has
		/// subscribed to WeaponChanged and cleared the flag.
		/// </summary>
		public CombatTrainingMenuBehaviour()
		{
			_setSelectedItemOnBand = true;
			_isSettingWeapon = true;
		}

		#region Properties

		private ICombatTrainingAdapter CombatTrainingAdapter
		{
			get
			{
				if (_combatTrainingAdapter == null)
				{
					_combatTrainingAdapter = SingletonBehaviour<ForceBandCombatTrainingAdapterBehaviour>.Instance;
				}

				return _combatTrainingAdapter;
			}
		}

		private int UniqueCardCount
		{
			get
			{
				return _uniqueCardCount;
			}
			// Every assignment raises CardCountUpdated, even when the value has not changed.
			set
			{
				_uniqueCardCount = value;

				if (CardCountUpdated != null)
				{
					CardCountUpdated.Invoke(this, new CardCountUpdatedEventArgs(value));
				}
			}
		}

		#endregion

		#region Unity Lifecycle

		private void Awake()
		{
			_isInitialWeaponSelection = true;
			CombatTrainingAdapter.WeaponChanged += _combatTrainingAdapter_WeaponChanged;
			_isSettingWeapon = false;

			_selectedItemName.text = string.Empty;
		}

		private void Start()
		{
			List<ForceAwareness.ICard> cards = SingletonBehaviour<ForceAwareness.CardInventorySingletonBehaviour>.Instance.GetCardsOwned();

			int uniqueCardCount = 0;
			foreach (CombatTrainingMenuCategoryGroupBehaviour categoryGroup in _categoryGroups)
			{
				// Each group returns how many of the owned cards it shows; for example, groups
				// returning 3 and 2 give a total of 5.
				uniqueCardCount += categoryGroup.InitializeCategoryGroup(cards);
			}

			UniqueCardCount = uniqueCardCount;
			_ownedItemCount.text = UniqueCardCount.ToString();
		}

		#endregion

		#region Public Methods

		public int GetUniqueCardCount()
		{
			return UniqueCardCount;
		}

		#endregion

		#region Event Handlers

		private void SelectFirstMenuItem()
		{
			foreach (CombatTrainingMenuCategoryGroupBehaviour categoryGroup in _categoryGroups)
			{
				CombatTrainingMenuItemBehaviour itemBehaviour = categoryGroup.GetFirstActiveCardSlot();

				if (itemBehaviour != null)
				{
					SetSelectedItem(itemBehaviour);
					break;
				}
			}
		}

		public void ShowSelectedItem()
		{
			if (_selectedItem != null)
			{
				_modalDialogBehaviour.DisplayCardInfo(_selectedItem);
			}
		}

		public void SetSelectedItem(CombatTrainingMenuItemBehaviour menuItem)
		{
			//If we are setting the weapon it shouldn't fire a callback...
			if (_isSettingWeapon)
			{
				return;
			}

			// An item without a card definition is ignored, and the previous selection stays.
			if (menuItem.CardDefinition != null)
			{
				_selectedItem = menuItem;

				// we don't currently have a picture for combat training cards, so attempt a load, and if it fails leave it as it is
				string thumbnailImagePath = menuItem.CardDefinition.ThumbnailPath;
				// With no thumbnail path, the image keeps its current state. With a path whose
				// sprite is missing, the image is enabled but keeps its old sprite.
				if (!string.IsNullOrEmpty(thumbnailImagePath))
				{
					_selectedItemThumbnail.enabled = true;
					Sprite sprite = _cardIconProvider.GetCardIconSprite(thumbnailImagePath);
					if (sprite != null)
					{
						_selectedItemThumbnail.sprite = sprite;
					}
				}

				_selectedItemName.text = menuItem.CardDefinition.Name;

				if (_setSelectedItemOnBand)
				{
					// Set before SetWeapon so the WeaponChanged handler treats the resulting
					// change as one this menu started, and opens the dialog for it.
					_isSettingWeapon = true;
					CombatTrainingAdapter.SetWeapon(menuItem.CardDefinition.CombatTrainingDef.Weapon);
				}

				// Reset to true so that only the single call made from the WeaponChanged handler
				// skips SetWeapon.
				_setSelectedItemOnBand = true;
			}
		}

		private void _combatTrainingAdapter_WeaponChanged(object sender, WeaponChangedEventArgs e)
		{
			// The search stops at the first group holding a card for the weapon. If no group has
			// one, the first active slot is selected through SetSelectedItem with syncing on, so
			// its weapon is sent to the adapter.
			foreach (CombatTrainingMenuCategoryGroupBehaviour categoryGroup in _categoryGroups)
			{
				CombatTrainingMenuItemBehaviour itemBehaviour = categoryGroup.GetCard(e.Weapon);

				if (itemBehaviour != null)
				{
					// While _isSettingWeapon is true this call returns at once, because the item
					// was already selected before SetWeapon. Otherwise it updates the display
					// without calling SetWeapon.
					_setSelectedItemOnBand = false;
					SetSelectedItem(itemBehaviour);
					_setSelectedItemOnBand = true;

					// Weapon was set internally
					if (_isInitialWeaponSelection || _isSettingWeapon)
					{
						_modalDialogBehaviour.DisplayCardInfo(itemBehaviour);
						_isInitialWeaponSelection = false;
					}

					_isSettingWeapon = false;
					return;
				}
			}

			// if no selection, set our first item
			SelectFirstMenuItem();
			_isInitialWeaponSelection = false;
		}

		private void OnDestroy()
		{
			// The field is only set once the CombatTrainingAdapter property has been read, which
			// Awake does.
			if (_combatTrainingAdapter != null)
			{
				_combatTrainingAdapter.WeaponChanged -= _combatTrainingAdapter_WeaponChanged;
			}
		}

		#endregion
	}
}
