/*
 * Creates one category panel per category definition at Start, then announces them all once
 * through CategoryCreationFinished. The event carries the same list that CategoryObjects exposes.
 * The event fires synchronously at the end of Start, so a listener must subscribe before this
 * object's Start runs or it misses the only notification.
 */
using UnityEngine;
using Attributes;
using System.Collections.Generic;
using StaticData;
using System;

namespace ForceAwarenessInventory
{
  
    public class InventoryCategoryCreatorBehaviour : MonoBehaviour
    {
        [SerializeField, Require] private GameObject _categoryPrefab;

        /// <summary>
        /// Null until Start runs, so CategoryObjects returns null before then.
        /// </summary>
        private List<GameObject> _categoryObjects;
        private StaticDataProvider _dataProvider;
        private int _categoryCount;

        private StaticDataProvider DataProvider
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

        public event EventHandler<CategoriesCreatedEventArgs> CategoryCreationFinished;

		public List<GameObject> CategoryObjects
		{
			get
			{
				return _categoryObjects;
			}
		}

		private void Start()
        {
			_categoryObjects = new List<GameObject>(); 
            _categoryCount = DataProvider.NumCategoryDefinitions;

            InstantiateCategories();
        }

        /// <summary>
        /// depending on the amount of catgories we instantiate as many categories as we need.
        /// </summary>
        private void InstantiateCategories()
        {
             for (int i = 0; i < _categoryCount; i++)
            {
                // Instantiate is given no parent here, so each clone starts at the scene root.
                _categoryObjects.Add(Instantiate(_categoryPrefab));
            }

			// when we're finished/done an event is fired that will set up the category objects with the things they need.
			SendCategoriesCreatedEvent();
        }

        private void SendCategoriesCreatedEvent()
        {
            // With no subscribers, the panels are still created but no one is notified.
            if (CategoryCreationFinished != null)
            {
                CategoryCreationFinished(this, new CategoriesCreatedEventArgs
                {
                    CategoryObjects = _categoryObjects
                });
            }
        }
    }

    public class CategoriesCreatedEventArgs : EventArgs {
        /// <summary>
        /// Refers to the very list held in _categoryObjects, not a copy, so later changes to one
        /// show in the other.
        /// </summary>
        public List<GameObject> CategoryObjects;
    }

}
