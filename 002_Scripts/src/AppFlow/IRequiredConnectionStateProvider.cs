using Connection;

namespace AppFlow
{
    /// <summary>
    /// Exposes properties and methods that allow an object to broadcast that a connection is required.
    /// </summary>
    public interface IRequiredConnectionStateProvider
    {
        /// <summary>
        /// Settable, so any holder of the provider can raise or clear the requirement.
        /// </summary>
        bool ConnectionRequired { get; set; }
    }
}
