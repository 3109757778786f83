namespace Scripts.Connection
{
    /// <summary>
    /// Carries the discovered toy name, which stays null unless the raiser sets it.
    /// </summary>
    public class ToyDiscoveredEventArgs : System.EventArgs
    {
        /* *********************************************************************
         * Constructor
         * *********************************************************************/
        /// <summary>
        /// Default constructor
        /// </summary>
        public ToyDiscoveredEventArgs() { }

        /* *********************************************************************
         * Instance Properties / Accessors
         * *********************************************************************/
        ///<summary>
        /// Returns the name of the toy that has been found
        ///</summary>
        public string ToyName {get; set;}
    }

}
