/*
 * Arranges the category objects made by InventoryCategoryCreatorBehaviour into a two-column hex
 * grid inside the scroll view content. When creation finishes, each object is reparented, scaled
 * to a fixed fraction of screen width and added to the hexagon map at its grid position. The
 * content rect is then shifted sideways, resized to fit all rows, and every category is moved up
 * by the same offset. Listeners receive the applied scale. The component then disables itself,
 * which stops Update from refreshing hexagon positions every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Attributes;
using StaticData;
using UnityEngine;

namespace ForceAwarenessInventory
{
    public class CategoryHexGridLayoutManagerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Fraction of Screen.width that each category is scaled to: 0.63 on a 1080 pixel wide
        /// screen gives 680.4.
        /// </summary>
        [Require]
        [SerializeField]
        float _categoryScreenWidthPercentage = 0.63f;
        
        /// <summary>
        /// Fraction of one scaled category width subtracted from the half-width horizontal content
        /// offset.
        /// </summary>
        [Require]
        [SerializeField]
        float _categoryScreenEdgeOverflowPercentage = 0.105f;
        
        [SerializeField]
        [Require]
        HexagonGridBehaviour _hexGrid;

        [SerializeField]
        [Require]
        InventoryCategoryCreatorBehaviour _categoryCreator;

        [SerializeField]
        [Require]
        Transform _contentTransform;

        /// <summary>
        /// Vertical gap between rows, as a fraction of one scaled category height.
        /// </summary>
        [SerializeField]
        [Require]
        float _categoryVerticalBufferPercentage = 0.05961f;

        /// <summary>
        /// Hexagon size at an aspect ratio of 1. The size actually used is this value times width
        /// divided by height.
        /// </summary>
        [Require]
        [SerializeField]
        private float _hexGridHexSizeBase = 430f;

        private List<GameObject> _categoryObjects;
        private Dictionary<HexagonPosition, GameObject> _hexagons;
        private StaticDataProvider _dataProvider;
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

        public event EventHandler<CategoriesInjectedIntoScrollViewEventArgs> CategoriesInjectedIntoScrollView;

        private void Awake()
        {
            _categoryCreator.CategoryCreationFinished += _categoryCreator_CategoryCreationFinished;
            _hexagons = _hexGrid.Hexagons;
        }

        private void Update()
        {
            // Runs every frame until LayoutCategoriesInHexGrid disables this component.
            _hexGrid.UpdateHexagonPositions();
        }

        private void _categoryCreator_CategoryCreationFinished(object sender, CategoriesCreatedEventArgs e)
        {
            _categoryObjects = e.CategoryObjects;
            LayoutCategoriesInHexGrid();
        }

        /// <summary>
        /// Example for a 1080 by 1920 portrait screen: hex size is 0.5625 × 430 = 241.875, and each
        /// category is scaled to 680.4 wide. Needs at least one category object, because the last
        /// object's RectTransform drives all of the content sizing below. Every ordered ID must
        /// also be a valid index into the object list.
        /// </summary>
        private void LayoutCategoriesInHexGrid()
        {
            //Sets Hexagon Size based on Ratio
            _hexGrid.CoordConverter.HexagonSize = ((float)Screen.width / (float)Screen.height) * _hexGridHexSizeBase;
            float categoryItemWidth = (Screen.width * _categoryScreenWidthPercentage);
            RectTransform currentObjectRectTransform = null;
            List<int> currentKeyOrder = DataProvider.GetCategoryOrderedIDList();

            string categoryOrder = string.Empty;
            foreach (int key in currentKeyOrder)
            {
                categoryOrder += " " + key;
            }

            for (int i = 0; i < _categoryObjects.Count; i++)
            {
                // The ordered ID is used as an index into the creation-order object list, so grid
                // slot i gets the object whose list position equals the i-th ordered ID.
                currentObjectRectTransform = _categoryObjects[currentKeyOrder[i]].GetComponent<RectTransform>();
                HexagonPosition curPosition = GetHexPosition(i);
                _categoryObjects[currentKeyOrder[i]].transform.SetParent(_contentTransform);

                // Dictionary.Add throws if this position is already a key.
                _hexagons.Add(curPosition, _categoryObjects[currentKeyOrder[i]]);
                SetObjectScale(categoryItemWidth, currentObjectRectTransform);
            }

            // Positions are recomputed before measuring, so the last object's anchoredPosition
            // already reflects its hex cell.
            _hexGrid.UpdateHexagonPositions();
            RectTransform contentRect = GetComponent<RectTransform>();
            // These three steps depend on their order: the upward shift reads the content height
            // that the resize step writes. All three measure only the last placed object, and
            // every category was scaled to the same width.
            ShiftContentRect(currentObjectRectTransform, contentRect);
            ResizeContentRectHeight(currentObjectRectTransform, contentRect);
            ShiftAllCategoryRectsUpward(currentObjectRectTransform, contentRect);

            if (CategoriesInjectedIntoScrollView != null)
            {
                CategoriesInjectedIntoScrollView(this, new CategoriesInjectedIntoScrollViewEventArgs { ScaleValue = currentObjectRectTransform.localScale.x });
            }
            // Disabling stops Update, so hexagon positions are no longer refreshed after layout.
            enabled = false;
        }

        /// <summary>
        /// Maps an index to axial coordinates. Even indices go to q 0 and odd indices to q 1, and r
        /// drops by one every two items. Examples: 0 → (0,0), 1 → (1,0), 2 → (0,-1), 5 → (1,-2).
        /// </summary>
        private static HexagonPosition GetHexPosition(int i)
        {
            int q = i % 2;
            int r = -(int)Mathf.Floor(i / 2);
            HexagonPosition curPosition = new HexagonPosition(q, r);
            return curPosition;
        }
        
        private void SetObjectScale(float newObjectWidth, RectTransform objectRectTransform)
        {
            // Example: a rect width of 400 with a target of 680.4 gives a ratio of 1.701. The
            // ratio is applied to x and y so the aspect ratio is kept; z is left alone.
            float scaleRatio = newObjectWidth / objectRectTransform.rect.width;
            objectRectTransform.transform.localScale = new Vector3(objectRectTransform.transform.localScale.x * scaleRatio,
                                                                   objectRectTransform.transform.localScale.y * scaleRatio,
                                                                   objectRectTransform.transform.localScale.z);
        }

        private void ShiftContentRect(RectTransform currentObjectRectTransform, RectTransform contentRect)
        {
            float singleObjectWidth = (currentObjectRectTransform.rect.width * currentObjectRectTransform.localScale.x);
            // Half the width less the overflow fraction, which is 0.395 of the width at 0.105. For
            // a 680.4 wide category that is 268.758.
            float xOffset = singleObjectWidth / 2 - (_categoryScreenEdgeOverflowPercentage * singleObjectWidth);
            contentRect.anchoredPosition = new Vector2(currentObjectRectTransform.anchoredPosition.x + xOffset,
                                                       currentObjectRectTransform.anchoredPosition.y);
        }
        /// <summary>
        /// Example: five categories 600 high with a buffer of 0.05961 give 300 × 6 = 1800, plus (5
        /// / 2 = 2 by integer division) × 35.766, for 1871.532 in total. The width is kept.
        /// </summary>
        private void ResizeContentRectHeight(RectTransform currentObjectRectTransform, RectTransform contentRect)
        {
            float singleObjectHeight = (currentObjectRectTransform.rect.height * currentObjectRectTransform.localScale.y);
            float contentRectHeight = (singleObjectHeight / 2) * (_categoryObjects.Count + 1); //Add Height for Half Object at the top and bottom
            contentRectHeight += (_categoryObjects.Count / 2) * (_categoryVerticalBufferPercentage * singleObjectHeight); //Add Vertical Buffer between Rects
            contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, contentRectHeight);
        }

        /// <summary>
        /// Adds half the content height minus half a category height to every y; for the example
        /// above that is 1871.532 / 2 − 300 = 635.766. The same offset goes to every category, so
        /// list order doesn't matter here.
        /// </summary>
        private void ShiftAllCategoryRectsUpward(RectTransform currentObjectRectTransform, RectTransform contentRectTransform)
        {
            float singleObjectHeight = (currentObjectRectTransform.rect.height * currentObjectRectTransform.localScale.y);
            float rectBottom = contentRectTransform.sizeDelta.y / 2 - singleObjectHeight / 2;//Find the y position of the distance from the top of all categories
            for (int i = 0; i < _categoryObjects.Count; i++)
            {
                RectTransform curRect = _categoryObjects[i].GetComponent<RectTransform>();
                curRect.anchoredPosition = new Vector2(curRect.anchoredPosition.x,
                    curRect.anchoredPosition.y + rectBottom);
            }
        }

        private void OnDestroy()
        {
            _categoryCreator.CategoryCreationFinished -= _categoryCreator_CategoryCreationFinished;
        }
    }

    /// <summary>
    /// Carries the final localScale.x of the last laid-out category.
    /// </summary>
    public class CategoriesInjectedIntoScrollViewEventArgs : EventArgs
    {
        public float ScaleValue;
    }
}
