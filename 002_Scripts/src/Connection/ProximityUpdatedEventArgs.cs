using UnityEngine.UI;

namespace Connection
{
    /// <summary>
    /// Args for when the proximity of the force band is updated.
    /// Contains a public getter method that can be used to find
    /// out what the proximity was updated to.
    /// </summary>
    public class ProximityUpdatedEventArgs : System.EventArgs {
    
        //Instance Variables
        private sbyte _proximity;

        /* *********************************************************************
         * Constructor
         * *********************************************************************/
        /// <summary>
        /// Creates a Proximity Updated Event Args instance with the specified proximity value.
        /// </summary>
        /// <param name="proximity">Number from -128 to 127, denoting the proximity scanning result.</param>
        public ProximityUpdatedEventArgs(sbyte proximity) { 
            _proximity = proximity; 
        } 

        /* *********************************************************************
          * Public Properties
          * *********************************************************************/

        /// <summary>
        /// Gets the number representing proximity, a discrete number from -128 to 127.
        /// </summary>
        public sbyte Proximity
        {
            // The value is exposed as received, with no scaling or clamping.
            get { return _proximity; }
        }
    }

}
