using UnityEngine;

namespace Connection
{
    /// <summary>
    /// Parameters for when a rotation change occurred.
    /// Maintains access to the sampled quaternion.
    /// </summary>
    public class RotationDataUpdatedEventArgs : System.EventArgs {

        //Instance Variables
        private Quaternion _rotation;

        /* *********************************************************************
         * Constructor
         * *********************************************************************/ 
        /// <summary>
        /// Creates an RotationDataUpdatedEventArgs instance with the passed in parameters.
        /// </summary>
        /// <param name="rotation">Rotation expressed in a Quaternion.</param>
        public RotationDataUpdatedEventArgs(Quaternion rotation) { 
            // Quaternion is a struct, so the sample is copied in.
            _rotation = rotation; 
        } 

        /* *********************************************************************
         * Public Properties
         * *********************************************************************/
        /// <summary>
        /// Gets the rotation for this update.
        /// </summary>
        public Quaternion Rotation
        {
            get { return _rotation; }
        }
    }

}
