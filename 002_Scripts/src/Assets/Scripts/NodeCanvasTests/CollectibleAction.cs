/*
 * A NodeCanvas action task that shows a collectible object, waits for something on the "BB8" layer
 * to enter its trigger, then hides the object and finishes with success. The collectible
 * GameObject comes from a blackboard parameter, and OnInit caches its Renderer material and
 * BoxCollider so that SetState can change them later. SetState is the only place the state
 * changes: it raises CollectibleStateChanged, then applies color, visibility and trigger settings,
 * and on Collected it ends the task. OnExecute moves the task to Collectible, and the trigger
 * message moves it to Collected.
 */
using System;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace Assets.Scripts.NodeCanvasTests
{
    [EventReceiver("OnTriggerEnter")]
    [Category("Sytavan Behaviour Tree")]
    public class CollectibleAction : NodeCanvas.Framework.ActionTask<Collider>
    {
        /// <summary>
        /// Last applied state; SetState compares against it, so a repeated request for the same
        /// state does nothing.
        /// </summary>
        private CollectibleActionState _currentState;

        [SerializeField]
        [RequiredField]
        public BBParameter<GameObject> _collectible;

        public event EventHandler<CollectibleStateChangedEventArgs> CollectibleStateChanged;

        public void SetState(CollectibleActionState state)
        {
            if (_currentState != state)
            {
                _currentState = state;
                // The event fires before the visuals change, so handlers see the new state while
                // the object still looks as it did before.
                SendCollectibleStateChangedEvent(_currentState);
                switch (state)
                {

                    case CollectibleActionState.Inactive:
                        _collectibleMaterial.color = Color.gray;
                        _collectible.value.SetActive(false);
                        _triggerVolume.enabled = false;
                        break;
                    case CollectibleActionState.Collectible:
                        _collectibleMaterial.color = Color.yellow;
                        _collectible.value.SetActive(true);
                        _triggerVolume.enabled = true;
                        break;
                    case CollectibleActionState.Collected:
                        _collectible.value.SetActive(false);
                        _triggerVolume.enabled = false;
                        // Collected keeps the material color and ends the task with success, so
                        // the tree can move on.
                        EndAction(true);
                        break;
                }
            }
        }

        BoxCollider _triggerVolume;
        Material _collectibleMaterial;

        public CollectibleAction()
        {
            SetState(CollectibleActionState.Inactive);
        }

        private void SendCollectibleStateChangedEvent(CollectibleActionState state)
        {
            if (CollectibleStateChanged != null)
            {
                CollectibleStateChanged(this, new CollectibleStateChangedEventArgs { CollectibleState = state });
            }
        }

        protected override string OnInit()
        {
            _collectibleMaterial = _collectible.value.GetComponent<Renderer>().material;
            _triggerVolume = _collectible.value.GetComponent<BoxCollider>();
            return base.OnInit();
        }
        protected override void OnExecute()
        {
            base.OnExecute();
            SetState(CollectibleActionState.Collectible);
        }

        public void OnTriggerEnter(Collider collider)
        {
            UnityEngine.Debug.Log("CollectibleAction + OnTriggerEnter");
            // NameToLayer returns -1 for an unknown layer name, so without a "BB8" layer nothing
            // is ever collected.
            if (collider.gameObject.layer == LayerMask.NameToLayer("BB8"))
            {
                SetState(CollectibleActionState.Collected);
            }
        }
    }
    public class CollectibleStateChangedEventArgs : EventArgs
    {
        public CollectibleActionState CollectibleState { get; set; }
    }
}
