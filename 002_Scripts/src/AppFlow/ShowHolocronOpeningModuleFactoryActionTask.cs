/*
 * Works as a NodeCanvas action that starts a holocron opening. It queues the blackboard card ID as
 * a priority card on the band-to-holocron transfer and then shows the module factory. All three BB
 * parameters must be bound before execution.
 */
using Connection.Behaviours;
using ForceAwareness;
using ForceAwareness.Gestures;
using ModulePresentationV2;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.ForceAwareness;
using Scripts.ForceAwareness.ForceAwarenessFTUE;
using UnityEngine;

namespace AppFlow
{
    [Category("Sytavan Tasks")]
    public class ShowHolocronOpeningModuleFactoryActionTask : ActionTask
    {
        [RequiredField]
        public BBParameter<AbstractModuleFactoryBehaviour> _factory;
        [RequiredField]
        public BBParameter<BandToAppHolocronTransferBehaviour> _bandToHolocronMockTransfer;
        [RequiredField]
        public BBParameter<int> _cardID;
       

        protected override void OnExecute()
        {
            Debug.Log("ShowModuleFactoryActionTask + OnExecute HOLOCRON OPENING: cardID:" + _cardID.value);

            _bandToHolocronMockTransfer.value.EnqueuePriorityCard(_cardID.value);
            _factory.value.Show();
            base.OnExecute();
            // Ends with success in the same call that started it, so the action never stays
            // running across frames.
            EndAction(true);
        }
    }
}
