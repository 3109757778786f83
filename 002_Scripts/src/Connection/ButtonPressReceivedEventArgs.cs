using Sytavan;

namespace Connection
{
    /// <summary>
    /// Wraps a single button event type reported by the band.
    /// </summary>
    public class ButtonPressReceivedEventArgs : System.EventArgs {

        //Instance Variables
        private ForceBandToy.ButtonEventType _buttonEvent;

        /* *********************************************************************
         * Constructor
         * *********************************************************************/ 
        /// <summary>
        /// Creates a ButtonPressReceivedEventArgs instance with the passed in parameters.
        /// </summary>
        /// <param name="buttonEventType">ButtonEventType to represent with this event</param>
        public ButtonPressReceivedEventArgs(ForceBandToy.ButtonEventType buttonEventType) { 
            // The value is fixed at construction, and the property exposes no setter.
            _buttonEvent = buttonEventType; 
        } 

        /* *********************************************************************
         * Public Properties
         * *********************************************************************/

        /// <summary>
        /// Gets the ButtonEventType for this event
        /// </summary>
        public ForceBandToy.ButtonEventType ButtonEventType
        {
            get { return _buttonEvent; }
        }
    }

}
