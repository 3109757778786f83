/*
 * Prepares each inventory module view as it is shown: the view is given the scene's card info
 * dialog and is reparented under _moduleParent.
 */
using ModulePresentationV2;
using Attributes;
using Scripts.ForceAwarenessInventory;
using UnityEngine;

namespace ForceAwarenessInventory
{
    public class InventoryModuleFactoryBehaviour : AbstractModuleFactoryBehaviour<ForceAwarenessInventoryModuleBehaviour>
    {
        [SerializeField, Require] private CardInfoModalDialogBehaviour _modalDialog;
        [SerializeField, Require] private Transform _moduleParent;


        protected override void OnShow(ForceAwarenessInventoryModuleBehaviour viewInstance)
        {
            viewInstance.SetModalDialog(_modalDialog);
            // SetParent with one argument keeps the view's world position.
            viewInstance.transform.SetParent(_moduleParent);
        }
    }
}
