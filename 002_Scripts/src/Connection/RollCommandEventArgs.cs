using System;

namespace Connection
{
    /// <summary>
    /// The arguments to go with a roll command.
    /// </summary>
    public class RollCommandEventArgs : EventArgs
    {
        /* *********************************************************************
         * Constructor
         * *********************************************************************/
        /// <summary>
        /// Constructor.
        /// </summary>
        public RollCommandEventArgs() { }

        /* *********************************************************************
         * Public Properties
         * *********************************************************************/

        /// <summary>
        /// The speed that the force band should roll in scalar format
        /// </summary>
        public double Speed;

        /// <summary>
        /// The heading that the force band should traverse along in the XY plane
        /// </summary>
        public double Heading;
    }
}
