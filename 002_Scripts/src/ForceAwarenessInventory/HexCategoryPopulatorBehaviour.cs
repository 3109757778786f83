/*
 * Fills each newly created inventory category with its definition and with the cards the player
 * owns. When InventoryCategoryCreatorBehaviour reports that creation has finished, object i is
 * paired with the i-th ID from the data provider's category ID list. That object receives the
 * modal dialog, its category definition and the category's card IDs, filtered down to those in the
 * player's inventory. The static data provider and the inventory singleton are looked up on first
 * use and then cached.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI;
using ForceAwareness;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

namespace ForceAwarenessInventory
{
    public class HexCategoryPopulatorBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Attributes.Require]
        InventoryCategoryCreatorBehaviour _categoryCreator;

        StaticDataProvider _dataProvider;
        StaticDataProvider DataProvider
        {
            get
            {
                if (_dataProvider == null)
                {
                    _dataProvider = StaticDataProvider.Instance;
                }

                return _dataProvider;
            }
        }

        CardInventorySingletonBehaviour _playerInventory;
        CardInventorySingletonBehaviour PlayerInventory
        {
            get
            {
                if (_playerInventory == null)
                {
                    _playerInventory = CardInventorySingletonBehaviour.Instance;
                }

                return _playerInventory;
            }
        }

        /// <summary>
        /// Copied into each category when it is populated, so assigning it later doesn't reach
        /// categories that are already filled.
        /// </summary>
        public CardInfoModalDialogBehaviour ModalDialog { get; set; }

        List<int> _categoryKeyList = new List<int>();

        private void Awake()
        {
            _categoryCreator.CategoryCreationFinished += _categoryCreator_CategoryCreationFinished;
        }

        private void _categoryCreator_CategoryCreationFinished(object sender, CategoriesCreatedEventArgs e)
        {
            PopulateContent(e);
        }

        private void PopulateContent(CategoriesCreatedEventArgs e)
        {
            // Refetched on every population. It needs an entry at index i for every category
            // object.
            _categoryKeyList = DataProvider.GetCatergoryIDList();
            List<GameObject> categoryObjects = e.CategoryObjects;
            for(int i = 0; i < categoryObjects.Count; i++)
            {
                PopulateCategoryTitles(categoryObjects, i);
                PopulateCardContent(categoryObjects, i);
            }
        }

        private void PopulateCategoryTitles(List<GameObject> categoryObjects, int i)
        {
            InventoryCategoryBehaviour category = categoryObjects[i].GetComponent<InventoryCategoryBehaviour>();
            category.ModalDialog = ModalDialog;
            category.SetCategory(DataProvider.GetForceAwarenessCategoryDefinition(_categoryKeyList[i]));
        }

        private void PopulateCardContent(List<GameObject> categoryObjects, int i)
        {
            // A null list means SetCardData is never called for this category, rather than being
            // called with an empty list.
            List<int> idsInCategories = DataProvider.GetCardIDListFromCategoryID(_categoryKeyList[i]);
            if (idsInCategories != null)
            {
                List<int> filteredIds = new List<int>();
                List<int> IdsOwned = PlayerInventory.GetIdsOwned();
                // Keeps the category's own ID order. Each Contains call is a linear scan of the
                // owned list.
                for (int j = 0; j < idsInCategories.Count; j++)
                {
                    if (IdsOwned.Contains(idsInCategories[j]))
                    {
                        filteredIds.Add(idsInCategories[j]);
                    }
                }
                // A category where the player owns nothing gets an empty list here.
                categoryObjects[i].GetComponent<InventoryCategoryBehaviour>().SetCardData(i, filteredIds);

            }
        }

        private void OnDestroy()
        {
            _categoryCreator.CategoryCreationFinished -= _categoryCreator_CategoryCreationFinished;
        }
    }
}
