/*
 * Defines contracts for presenting a module: a factory that shows and hides it, a presentation
 * that collects conditions and runnables and reports Started and Ended, plus small monitor, task,
 * timer and time-tracking event sources.
 */
using System;
using Runnables;

namespace ModulePresentationV2
{
    public interface IBackgroundedMonitor
    {
        event EventHandler<EventArgs> Backgrounded;
        event EventHandler<EventArgs> UnBackgrounded;
        event EventHandler<EventArgs> ManuallyUnBackgrounded;
    }

    public interface IModuleFactory
    {
        event EventHandler<EventArgs> Started;
        event EventHandler<ModuleFactoryEndedEventArgs> Ended;
        void Show();
        /// <summary>
        /// Callers using the interface type get the None default from this declaration, whatever
        /// default an implementation declares.
        /// </summary>
        void Hide(ConditionsV2.ConditionResolution resolution = ConditionsV2.ConditionResolution.None);
    }

    public interface IModulePresentation : IDisposable
    {
        event EventHandler<EventArgs> Started;
        event EventHandler<ModuleEndedEventArgs> Ended;
        /// <summary>
        /// Write-only, so the factory can be assigned but not read back through this interface.
        /// </summary>
        IModuleFactory ModuleFactory { set; }
        bool IsShowing { get; }
        void AddPrecondition(ConditionsV2.ICondition precondition);
        void AddStartCondition(ConditionsV2.IActiveCondition condition);
        void AddEndCondition(ConditionsV2.IActiveCondition condition);
        void StartPresentation();
        /// <summary>
        /// The resolution is passed as a plain int, not as a ConditionResolution value.
        /// </summary>
        void End(int resolutionCode);
        void AddStartRunnable(IRunnable startRunnable);
        void AddEndRunnable(IRunnable endRunnable);
    }

    public interface IMonitor
    {
        event EventHandler<EventArgs> Reported;
    }

    public interface ITaskMonitor
    {
        event EventHandler<EventArgs> Completed;
    }

    public interface ITimeTrackable
    {
        event EventHandler<TimeUpdatedEventArgs> TimeUpdated;
        float CurrentTime { get; }
    }

    public interface ITimer
    {
        event EventHandler<EventArgs> Finished;
        float RemainingTime { get; }
        void StartTimer(float amountOfTime);
    }
}
