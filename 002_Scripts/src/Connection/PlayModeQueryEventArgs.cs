using System;
using Sytavan;

namespace Connection
{
    /// <summary>
    /// Class used to contain the PlayMode(s), needed for an event system.
    /// Must hold PlayMode array
    /// </summary>
    public class PlayModeQueryEventArgs : EventArgs
    {
        /* *********************************************************************
         * Instance Variables
         * *********************************************************************/
        private ForceBandToy.PlayMode[] _playModes;

        /* *********************************************************************
         * Constructor
         * *********************************************************************/
        /// <summary>
        /// Constructor
        /// </summary>
        public PlayModeQueryEventArgs(ForceBandToy.PlayMode[] playModes)
        {
            // The array is stored by reference, so receivers see the same array the sender built.
            _playModes = playModes;
        }

        /* *********************************************************************
         * Public Properties
         * *********************************************************************/

        /// <summary>
        /// The list of PlayModes that were queried
        /// </summary>
        public ForceBandToy.PlayMode[] PlayModes
        {
            get { return _playModes; }
        }
    }
}
