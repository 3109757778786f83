using System;

namespace Sytavan
{
    /// <summary>
    /// This event args class is used to wrap the IToy interface for events fired
    /// by the ToyBox from the library to the host app.
    /// </summary>
    [Serializable]
    public sealed class ToyReadyEventArgs : EventArgs
    {
        /// <summary>
        /// An instance of IToy for the toy that just connected and is ready to use
        /// </summary>
        public IToy Toy { get; private set; }
        
        /// <summary>
        /// Raised only when a tracked toy reports the Connected state.
        /// </summary>
        public ToyReadyEventArgs(IToy toy)
        {
            this.Toy = toy;
        }
    }
    
    /// <summary>
    /// This event args class is used to wrap the IToy interface for events fired
    /// by the ToyBox from the library to the host app.
    /// </summary>
    [Serializable]
    public sealed class ToyCorruptEventArgs : EventArgs
    {
        /// <summary>
        /// An instance of IToy for the toy whose main app is corrupt
        /// </summary>
        public IToy Toy { get; private set; }
        
        public ToyCorruptEventArgs(IToy toy)
        {
            this.Toy = toy;
        }
    }
    
    /// <summary>
    /// Toy put away event args
    /// </summary>
    [Serializable]
    public sealed class ToyPutAwayEventArgs : EventArgs
    {
        /// <summary>
        /// An instance of IToy for the toy that is putting away
        /// </summary>
        public IToy Toy { get; private set; }
        
        /// <summary>
        /// True if the putting away was accidental, such as going to the main menu,
        /// and not as a deliberate action like "skip all toys"
        /// </summary>
        public bool Accidental { get; private set; }
        
        /// <summary>
        /// ToyBox sets accidental to true unless the toy's previous state was Disconnecting.
        /// </summary>
        public ToyPutAwayEventArgs(IToy toy, bool accidental)
        {
            this.Toy = toy;
            this.Accidental = accidental;
        }
    }

    /// <summary>
    /// This event args class is used to wrap the IToy interface for events fired
    /// by the ToyBox from the library to the host app.
    /// </summary>
    [Serializable]
    public sealed class ToyFailedToConnectEventArgs : EventArgs
    {
        /// <summary>
        /// An instance of IToy for the toy that failed to connect, not ready to use
        /// </summary>
        public IToy Toy { get; private set; }
        
        /// <summary>
        /// Raised when a tracked toy reports FailedConnect. The toy stays in Toys afterwards.
        /// </summary>
        public ToyFailedToConnectEventArgs(IToy toy)
        {
            this.Toy = toy;
        }
    }
}
