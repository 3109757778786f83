using Sytavan;

namespace Connection
{
    /// <summary>
    /// A mutable holder, so the weapon is set after construction by whoever raises the event.
    /// </summary>
    public class WeaponChangedEventArgs : System.EventArgs {

        /* *********************************************************************
         * Constructor
         * *********************************************************************/ 
        /// <summary>
        /// Constructor.
        /// </summary>
        public WeaponChangedEventArgs() { }

        /* *********************************************************************
         * Public Properties
         * *********************************************************************/
        /// <summary>
        /// Gets or sets the weapon that this event designates
        /// </summary>
        public ForceBandToy.Weapon Weapon
        {
            get;
            set;
        }
    }

}
