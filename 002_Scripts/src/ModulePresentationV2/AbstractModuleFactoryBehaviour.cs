/*
 * Component that shows at most one instance of its module prefab at a time and reports the
 * module's lifetime. Show creates the instance, listens for its Dismissed event, lets the subclass
 * prepare it in OnShow and raises Started. When the module is dismissed, by its end conditions or
 * by Hide, EndModule calls OnDismissed, detaches from and drops the instance, and raises Ended
 * with the resolution code. The generic subclass casts the instance to its module type for both
 * hooks.
 */
using UnityEngine;
using System;

namespace ModulePresentationV2
{
    public abstract class AbstractModuleFactoryBehaviour<T> : AbstractModuleFactoryBehaviour where T : AbstractModuleBehaviour
    {
        protected abstract void OnShow(T viewInstance);

        protected override void OnShow(AbstractModuleBehaviour viewInstance)
        {
            OnShow((T)viewInstance);
        }

        protected override void OnDismissed(AbstractModuleBehaviour viewInstance)
        {
            OnDismissed((T)viewInstance);
        }

        protected virtual void OnDismissed(T viewInstance)
        {
        }
    }

    public abstract class AbstractModuleFactoryBehaviour : MonoBehaviour, IModuleFactory
    {
        [SerializeField]
        private AbstractModuleBehaviour _viewPrefab;
        private AbstractModuleBehaviour _viewInstance;

        public event EventHandler<EventArgs> Started;
        public event EventHandler<ModuleFactoryEndedEventArgs> Ended;

        public void Show()
        {
            // A second Show while an instance exists does nothing, so Started fires once per
            // instance.
            if(_viewInstance == null)
            { 
                _viewInstance = _viewPrefab.Show();
                _viewInstance.Dismissed += HandleDismissed;

                OnShow(_viewInstance);
                if (Started != null)
                {
                    Started(this, EventArgs.Empty);
                }
            }

        }

        public void Hide(ConditionsV2.ConditionResolution resolution = ConditionsV2.ConditionResolution.None)
        {
            if (_viewInstance != null)
            {
                _viewInstance.Dismiss((int) resolution);
            }
        }

        private void EndModule(int resolutionCode)
        {
            OnDismissed(_viewInstance);
            _viewInstance.Dismissed -= HandleDismissed;
            // Clearing the field lets the next Show create a fresh instance.
            _viewInstance = null;

            if (Ended != null)
            {
                Ended(this, new ModuleFactoryEndedEventArgs() { ResolutionCode = resolutionCode });
            }
        }

        void OnDestroy()
        {
            Hide();
        }

        private void HandleDismissed(object sender, AbstractModuleBehaviour.DismissedEventArgs e)
        {
            EndModule(e.ResolutionCode);
        }

        protected virtual void OnShow(AbstractModuleBehaviour viewInstance)
        {
           
        }

        protected virtual void OnDismissed(AbstractModuleBehaviour viewInstance)
        {
           
        }
    }
}
