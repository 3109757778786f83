/*
 * Holds the card info modal dialog handed in through SetModalDialog and forwards it to the
 * category populator, which copies it into every category it fills.
 */
using Attributes;
using ModulePresentationV2;
using UnityEngine;
using UnityEngine.UI;

namespace ForceAwarenessInventory
{
    public class ForceAwarenessInventoryModuleBehaviour : AbstractModuleBehaviour
    {
        [SerializeField]
        [Require]
        private HexCategoryPopulatorBehaviour _categoryPopulator;

        private CardInfoModalDialogBehaviour _modalDialog;

        public void SetModalDialog(CardInfoModalDialogBehaviour modalDialog)
        {
            _modalDialog = modalDialog;
            _categoryPopulator.ModalDialog = _modalDialog;
        }
    }
}
