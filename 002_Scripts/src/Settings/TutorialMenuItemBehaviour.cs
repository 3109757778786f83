/*
 * Menu item whose unlock and reveal state are read and written through its own
 * TutorialMenuStatusStorageAdapter, created on first use.
 */
using UnityEngine;
using UI;

namespace Settings
{
    public class TutorialMenuItemBehaviour : GenericMenuItemBehaviour<TutorialProgressMask> {

        #region Adapter

        private IMenuStatusStorage<TutorialProgressMask> _adapter;

        protected override IMenuStatusStorage<TutorialProgressMask> MenuStatusAdapter {
            get {
                if (_adapter == null) {
                    _adapter = new TutorialMenuStatusStorageAdapter();
                }
                return _adapter;
            }
        }

        #endregion Adapter
    }
}
