using UnityEngine;

namespace Connection
{
    /// <summary>
    /// Parameters for when an acceleration change occurred.
    /// Maintains access to the sampled vector3 acceleration.
    /// </summary>
    public class AccelerationDataUpdatedEventArgs : System.EventArgs {

        //Instance Variables
        private Vector3 _acceleration;

        /* *********************************************************************
         * Constructor
         * *********************************************************************/ 
        /// <summary>
        /// Creates an AccelerationDataUpdatedEventArgs instance with the passed in parameters.
        /// </summary>
        /// <param name="acceleration">Vector3 amount of acceleration in x, y, and z directions.</param>
        public AccelerationDataUpdatedEventArgs(Vector3 acceleration) { 
            // Vector3 is a struct, so the stored sample is a copy of the value passed in.
            _acceleration = acceleration; 
        } 

        /* *********************************************************************
         * Public Properties
         * *********************************************************************/
        /// <summary>
        /// Gets the Vector3 amount of acceleration for this update.
        /// </summary>
        public Vector3 Acceleration
        {
            get { return _acceleration; }
        }
    }

}
