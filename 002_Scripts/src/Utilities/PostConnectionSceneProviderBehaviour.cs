/*
 * A singleton that only stores a NextScene name for other code to read.
 */
namespace Utilities
{
    public class PostConnectionSceneProviderBehaviour
        : SingletonBehaviour<PostConnectionSceneProviderBehaviour>
    {
        public string NextScene { get; set; }
    }
}
