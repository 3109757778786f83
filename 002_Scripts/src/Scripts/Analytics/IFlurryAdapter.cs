using System.Collections.Generic;

namespace Scripts.Analytics
{
    /// <summary>
    /// Wrapper over the Flurry analytics SDK, so the rest of the app can be tested without the
    /// native plugin.
    /// </summary>
    public interface IFlurryAdapter
    {
        /// <summary>
        /// Gets or sets the API key.
        /// </summary>
        /// <value>
        /// The API key.
        /// </value>
        string ApiKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [log crashes].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [log crashes]; otherwise, <c>false</c>.
        /// </value>
        bool LogCrashes { get; set; }

        /// <summary>
        /// Starts the session.
        /// </summary>
        void StartSession();

        /// <summary>
        /// Logs the parameterized event.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="isTimed">if set to <c>true</c> [is timed].</param>
        void LogParameterizedEvent(string name, Dictionary<string, string> parameters, bool isTimed);

        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="isTimed">if set to <c>true</c> [is timed].</param>
        void LogEvent(string name, bool isTimed);

        /// <summary>
        /// Ends the timed event.
        /// </summary>
        /// <param name="name">The name.</param>
        void EndTimedEvent(string name);

        /// <summary>
        /// Sets the user's id.
        /// </summary>
        /// <param name="userId">The user's id.</param>
        void SetUserId(string userId);
    }
}
