/*
 * Unity component wrapping a ModulePresentation: it creates the inner presentation lazily, fills
 * it in Awake from the inspector-assigned factory, conditions and runnables, and re-raises the
 * inner Started and Ended with itself as sender. The public add, start and end methods forward
 * through the backing field, so they rely on Awake having created the presentation. OnDestroy
 * disposes it, removing the relay handlers and the inner subscriptions.
 */
using System;
using UnityEngine;
using ConditionsV2;
using Runnables;

namespace ModulePresentationV2
{
    public class ModulePresentationBehaviour : MonoBehaviour, IDisposable, IModulePresentation
    {
        public event EventHandler<EventArgs> Started;
        public event EventHandler<ModuleEndedEventArgs> Ended;
        private ModulePresentation _modulePresenter;

        /// <summary>
        /// Created on first read with the current factory and the relay handlers attached; later
        /// reads return the same object, so this getter never yields null.
        /// </summary>
        public ModulePresentation ModulePresentation
        {
            get
            {
                _modulePresenter = _modulePresenter == null ? GetNewModulePresentation() : _modulePresenter;
                return _modulePresenter;
            }
        }

        /// <summary>
        /// Copied into ModuleFactory during Awake; if it is left empty, a factory has to be set
        /// through the property before the module can be shown.
        /// </summary>
        [SerializeField]
        private AbstractModuleFactoryBehaviour _moduleFactoryBehaviour;

        private IModuleFactory _moduleFactory;
        public IModuleFactory ModuleFactory
        {
            get
            {
                return _moduleFactory;
            }
            // Setting forces the inner presentation into existence. On the very first set, the
            // constructor already gets the new factory, and the assignment below then unhooks and
            // rehooks it, leaving one subscription.
            set
            {
                _moduleFactory = value;
                if (ModulePresentation != null)
                {
                    ModulePresentation.ModuleFactory = _moduleFactory;
                }
            }
        }

        /// <summary>
        /// These arrays are registered with the inner presentation in Awake, in array order; an
        /// array Unity left null is skipped.
        /// </summary>
        [SerializeField]
        private AbstractPassiveConditionBehaviour[] _preconditions;

        [SerializeField]
        private AbstractActiveConditionBehaviour[] _startConditions;

        [SerializeField]
        private AbstractActiveConditionBehaviour[] _endConditions;

        [SerializeField]
        private AbstractRunnableBehaviour[] _startRunnables;

        [SerializeField]
        private AbstractRunnableBehaviour[] _endRunnables;

        /// <summary>
        /// Reads the backing field, not the lazy property, so it is only valid once the
        /// presentation has been created.
        /// </summary>
        public bool IsShowing
        {
            get
            {
                return _modulePresenter.IsShowing;
            }
        }

        void Awake()
        {
            if (_moduleFactoryBehaviour != null)
            {
                ModuleFactory = _moduleFactoryBehaviour;
            }
            
            // Make sure the presentation exists even when nothing is assigned in the inspector.
            _modulePresenter = ModulePresentation;
            AddConditions();
            AddRunnables();
        }

        /// <summary>
        /// Like the other forwarders, this uses the backing field directly and so must be called
        /// after Awake.
        /// </summary>
        public void AddPrecondition(ICondition precondition)
        {
            _modulePresenter.AddPrecondition(precondition);
        }

        public void AddStartCondition(IActiveCondition condition)
        {
            _modulePresenter.AddStartCondition(condition);
        }

        public void AddEndCondition(IActiveCondition condition)
        {
            _modulePresenter.AddEndCondition(condition);
        }

        /// <summary>
        /// Sets IsShowing to true and makes module factory Show().
        /// </summary>
        public void StartPresentation()
        {
            _modulePresenter.StartPresentation();
        }

        /// <summary>
        /// Sets IsShowing to false and makes module factory Hide().
        /// </summary>
        public void End(int resolutionCode)
        {
            _modulePresenter.End(resolutionCode);
        }

        public void AddStartRunnable(IRunnable startRunnable)
        {
            _modulePresenter.AddStartRunnable(startRunnable);
        }

        public void AddEndRunnable(IRunnable endRunnable)
        {
            _modulePresenter.AddEndRunnable(endRunnable);
        }
        
        void OnDestroy()
        {
            Dispose();
        }
        
        /// <summary>
        /// Relay handlers come off first, so nothing the inner presentation raises afterwards
        /// reaches this component's listeners. Nothing happens if the presentation was never
        /// created, and a second call only repeats removals, which have no effect.
        /// </summary>
        public void Dispose()
        {
            if (_modulePresenter != null)
            {
                _modulePresenter.Started -= HandleStarted;
                _modulePresenter.Ended -= HandleEnded;

                _modulePresenter.Dispose();
            }
        }
        
        /// <summary>
        /// The two relay handlers are attached here once per inner presentation, which is why
        /// Dispose removes exactly these two.
        /// </summary>
        private ModulePresentation GetNewModulePresentation()
        {
            ModulePresentation presenter = new ModulePresentation(_moduleFactory);
            
            presenter.Started += HandleStarted;
            presenter.Ended += HandleEnded;

            return presenter;
        }
        
        /// <summary>
        /// Re-raises with this component as sender but the same event data, so listeners see the
        /// resolution code unchanged.
        /// </summary>
        private void HandleEnded(object sender, ModuleEndedEventArgs e)
        {
            if (Ended != null)
            {
                Ended(this, e);
            }
        }

        private void HandleStarted(object sender, EventArgs e)
        {
            if (Started != null)
            {
                Started(this, e);
            }
        }

        private void AddConditions()
        {
            AddPreConditions();
            AddStartConditions();
            AddEndConditions();
        }

        void AddPreConditions()
        {
            if (_preconditions != null)
            {
                for (int i = 0; i < _preconditions.Length; i++)
                {
                    ModulePresentation.AddPrecondition(_preconditions[i]);
                }
            }
        }

        void AddStartConditions()
        {
            if (_startConditions != null)
            {
                for (int i = 0; i < _startConditions.Length; i++)
                {
                    ModulePresentation.AddStartCondition(_startConditions[i]);
                }
            }
        }

        void AddEndConditions()
        {
            if (_endConditions != null)
            {
                for (int i = 0; i < _endConditions.Length; i++)
                {
                    ModulePresentation.AddEndCondition(_endConditions[i]);
                }
            }
        }

        /// <summary>
        /// Start runnables run on each show and end runnables on each end, in array order.
        /// </summary>
        private void AddRunnables()
        {
            AddStartRunnables();
            AddEndRunnables();
        }

        void AddStartRunnables()
        {
            if (_startRunnables != null)
            {
                for (int i = 0; i < _startRunnables.Length; i++)
                {
                    ModulePresentation.AddStartRunnable(_startRunnables[i]);
                }
            }
        }

        void AddEndRunnables()
        {
            if (_endRunnables != null)
            {
                for (int i = 0; i < _endRunnables.Length; i++)
                {
                    ModulePresentation.AddEndRunnable(_endRunnables[i]);
                }
            }
        }
    }
}
