using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Gives directions for transforms the caller may not touch directly.
    /// </summary>
    public interface ITransformDirectionProvider
    {
        /// <summary>
        /// Gets the normalized up direction.
        /// </summary>
        Vector3 Up { get; }
        /// <summary>
        /// Gets the normalized forward direction.
        /// </summary>
        Vector3 Forward { get; }
        /// <summary>
        /// Gets the normalized right direction.
        /// </summary>
        Vector3 Right { get; }
    }
}
