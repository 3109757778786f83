/*
 * Stores the band name and nickname, with change events, presence checks, a DefaultValue and
 * ForgetForceBand.
 */
using System;

namespace Settings
{
    public interface IForceBandNamePrefManager
    {
        event EventHandler<ForceBandNameUpdatedEventArgs> ForceBandNameUpdated;
        /// <summary>
        /// Uses the same ForceBandNameUpdatedEventArgs as the name event.
        /// </summary>
        event EventHandler<ForceBandNameUpdatedEventArgs> ForceBandNickNameUpdated;

        string MyForceBandName { get; set; }
        string DefaultValue { get; }
        string MyForceBandNickName { get; set; }
        bool HasName { get; }
        bool HasNickName { get; }
        void ForgetForceBand();
    }
}
