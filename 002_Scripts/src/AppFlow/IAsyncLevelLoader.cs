using System;

namespace AppFlow
{
    /// <summary>
    /// Exposes properties of a level loader that allow system loading to be delayed until a state supravening the system boundary has been
    /// reached.
    /// </summary>
    public interface IAsyncLevelLoader
    {
        event EventHandler<SceneActivatedEventArgs> SceneLoaded;

        /// <summary>
        /// Gets the progress of a loading operation currently being performed, if one exists. Otherwise returns 1.
        /// </summary>
        float LoadProgress { get; }

        /// <summary>
        /// Lets the caller choose when a loaded scene becomes active, delaying the switch until
        /// ready.
        /// </summary>
        void ActivateScene();
    }
}
