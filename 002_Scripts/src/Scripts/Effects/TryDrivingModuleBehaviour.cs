/*
 * Runs a three-page swipe presentation: a horizontal swipe moves the page with wrap-around, then
 * the page indicator images, an animator trigger and a caption are refreshed to match. SetStartPos
 * has to run before SwipePresentation so the swipe delta is measured from the press point. The
 * page count is fixed at 3, so the image, trigger name and caption arrays each need at least three
 * entries.
 */
using UnityEngine;
using ModulePresentationV2;

namespace Scripts.Effects
{
    public class TryDrivingModuleBehaviour : MonoBehaviour 
    {
        [SerializeField] private AbstractModuleBehaviour _module;
        [SerializeField] private Sprite _pageline;
        [SerializeField] private Sprite _pagelineSolid;

        [SerializeField] private UnityEngine.UI.Image[] _pagelineImages;
        [SerializeField] private Animator _bodyAnimator;
        [SerializeField] private string[] _triggerNames;
        [SerializeField] private string[] _captions;

        private int _numberOfPages = 3;
        private int _currentPage;
        private int _triggerInt;

        [SerializeField] private TextMesh _text;

        private Vector2 _startPos;
        private Vector2 _delta;

        void Awake()
        {
            UpdatePageLine();
            SetTriggerOnAnimator();
            UpdateCaption();
        }

        public void SetStartPos(UnityEngine.EventSystems.BaseEventData baseData)
        {
            UnityEngine.EventSystems.PointerEventData eve = baseData as UnityEngine.EventSystems.PointerEventData;
            _startPos = eve.position;
        }

        public void SwipePresentation(UnityEngine.EventSystems.BaseEventData baseData)
        {
            UnityEngine.EventSystems.PointerEventData eve = baseData as UnityEngine.EventSystems.PointerEventData;
            _delta = eve.position - _startPos;
            // Swiping right goes back a page and swiping left goes forward; a zero delta keeps the
            // page but still refreshes the display.
            if( _delta.x > 0 )
            {
                DecrementPage();
            }
            else if (_delta.x < 0 )
            {
                IncrementPage();
            }

            UpdatePageLine();
            SetTriggerOnAnimator();
            UpdateCaption();
            Debug.Log("the current page is : " + _currentPage);
        }

        /// <summary>
        /// Wraps from the first page to the last, so page 0 becomes 2.
        /// </summary>
        void DecrementPage()
        {
            if ((_currentPage - 1) >= 0)
            {
                _currentPage--;
            }
            else
            {
                _currentPage = _numberOfPages - 1;
            }
        }

        /// <summary>
        /// Wraps from the last page to the first, so page 2 becomes 0.
        /// </summary>
        void IncrementPage()
        {
            if ((_currentPage + 1) <= (_numberOfPages - 1))
            {
                _currentPage++;
            }
            else
            {
                _currentPage = 0;
            }
        }

        void UpdatePageLine()
        {
            for(int i = 0; i < _numberOfPages; i++)
            {
                if (i == _currentPage)
                {
                    _pagelineImages[i].sprite = _pagelineSolid;
                }
                else
                {
                    _pagelineImages[i].sprite = _pageline;
                }
            }
        }

        void SetTriggerOnAnimator()
        {
            // Fires only when the page differs from the last triggered one; both start at 0, so no
            // trigger is set for the first page in Awake.
            if(_triggerInt != _currentPage)
            {
                _triggerInt = _currentPage;
                _bodyAnimator.SetTrigger(_triggerNames[_currentPage]);
            }
        }

        void UpdateCaption()
        {
            _text.text = _captions[_currentPage];
        }
    }
}
