/*
 * A singleton that only stores a PreviousScene name for other code to read.
 */
namespace Utilities
{
    public class PreConnectionSceneProviderBehaviour
        : SingletonBehaviour<PreConnectionSceneProviderBehaviour>
    {
        public string PreviousScene { get; set; }
    }
}
