/*
 * Drives one module through a show-and-hide cycle via its factory. A start condition firing shows
 * the module only if every passive precondition holds at that moment, while an end condition or
 * the factory's own Ended hides it with a resolution code. Showing and ending each run their
 * registered runnables before raising Started or Ended, and IsShowing guards both so repeated
 * triggers are ignored. Dispose unhooks the subscriptions this class made on conditions and the
 * factory.
 */
using ConditionsV2;
using Runnables;
using System;
using System.Collections.Generic;

namespace ModulePresentationV2
{
    public class ModulePresentation : IDisposable, IModulePresentation
    {
        /// <summary>
        /// Receives Show and Hide; it is set only through the ModuleFactory property, so its Ended
        /// subscription always matches the current factory.
        /// </summary>
        private IModuleFactory _moduleFactory;

        /// <summary>
        /// Preconditions are read on demand and have no events, so unlike the active lists they
        /// need no unhooking.
        /// </summary>
        private List<ICondition> _preconditions = new List<ICondition>();
        private List<IActiveCondition> _startConditions = new List<IActiveCondition>();
        private List<IActiveCondition> _endConditions = new List<IActiveCondition>();

        private List<IRunnable> _startRunnables = new List<IRunnable>();
        private List<IRunnable> _endRunnables = new List<IRunnable>();

        public ModulePresentation(IModuleFactory moduleFactory)
        {
            ModuleFactory = moduleFactory;
        }

        public event EventHandler<EventArgs> Started;
        public event EventHandler<ModuleEndedEventArgs> Ended;

        /// <summary>
        /// Write-only: the old factory's Ended handler is removed before the new one is hooked, so
        /// swapping factories leaves one subscription; null leaves none.
        /// </summary>
        public IModuleFactory ModuleFactory
        {
            set
            {
                CleanupModuleFactory();
                _moduleFactory = value;
                if (_moduleFactory != null)
                {
                    _moduleFactory.Ended += ModuleFactory_Ended;
                }
            }
        }

        private void ModuleFactory_Ended(object sender, ModuleFactoryEndedEventArgs e)
        {
            End(e.ResolutionCode);
        }

        /// <summary>
        /// An empty list counts as met, so with no preconditions any start condition shows the
        /// module.
        /// </summary>
        private bool ArePreconditionsMet
        {
            get
            {
                foreach (ICondition precondition in _preconditions)
                {
                    if (!precondition.IsMet)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public void AddPrecondition(ICondition precondition)
        {
            _preconditions.Add(precondition);
        }

        public void AddStartCondition(IActiveCondition condition)
        {
            _startConditions.Add(condition);
            condition.Met += HandleStartConditionMet;
        }

        public void AddEndCondition(IActiveCondition condition)
        {
            _endConditions.Add(condition);
            condition.Met += HandleEndConditionMet;
        }

        private void AddEndConditions(List<IActiveCondition> endConditions)
        {
            if (endConditions != null)
            {
                foreach (var endCondition in endConditions)
                {
                    AddEndCondition(endCondition);
                }
            }
        }

        private void HandleEndConditionMet(object sender, ConditionMetEventArgs e)
        {
            End(e.ResolutionCode);
        }

        private void HandleStartConditionMet(object sender, EventArgs e)
        {
            // When a precondition fails, this trigger is dropped, not queued; the module shows
            // only if a later start condition fires while all preconditions hold.
            if (ArePreconditionsMet)
            {
                StartPresentation();
            }
        }

        public bool IsShowing
        {
            get; private set;
        }

        /// <summary>
        /// Sets IsShowing to true and makes module factory Show().
        /// </summary>
        public void StartPresentation()
        {
            if (!IsShowing)
            {
                // Set before Show and the runnables, so a listener or runnable that triggers
                // another start returns at once instead of showing twice.
                IsShowing = true;
                _moduleFactory.Show();
                RunRunnables(_startRunnables);
                if (Started != null)
                {
                    Started(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Sets IsShowing to false and makes module factory Hide().
        /// </summary>
        public void End(int resolutionCode)
        {
            if (IsShowing)
            {
                // Cleared before Hide because hiding may make the factory raise Ended, which calls
                // End again; with the flag already false, that nested call does nothing.
                IsShowing = false;
                // The factory gets the same code as the Ended listeners.
                _moduleFactory.Hide((ConditionResolution)resolutionCode);
                RunRunnables(_endRunnables);
                if (Ended != null)
                {
                    Ended(this, new ModuleEndedEventArgs() { ResolutionCode = resolutionCode });
                }
            }
        }

        public void AddStartRunnable(IRunnable startRunnable)
        {
            _startRunnables.Add(startRunnable);
        }

        public void AddEndRunnable(IRunnable endRunnable)
        {
            _endRunnables.Add(endRunnable);
        }

        /// <summary>
        /// Runnables run in the order they were added; an exception from one skips the rest and the
        /// Started or Ended event.
        /// </summary>
        private void RunRunnables(List<IRunnable> runnables)
        {
            if (runnables != null)
            {
                foreach (IRunnable runnable in runnables)
                {
                    runnable.Run();
                }
            }
        }

        private void CleanupModuleFactory()
        {
            if (_moduleFactory != null)
            {
                _moduleFactory.Ended -= ModuleFactory_Ended;
            }
        }

        /// <summary>
        /// Only this object's handlers are removed; the conditions and factory are not disposed,
        /// and Started and Ended subscribers stay attached.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < _endConditions.Count; ++i)
            {
                if (_endConditions[i] != null)
                {
                    _endConditions[i].Met -= HandleEndConditionMet;
                }
            }

            for (int i = 0; i < _startConditions.Count; ++i)
            {
                if (_startConditions[i] != null)
                {
                    _startConditions[i].Met -= HandleStartConditionMet;
                }
            }

            CleanupModuleFactory();
        }
    }
}
