// Stand-in for the Edelweiss decal system plug-in: the component types the game's DS_ decal classes
// derive from. The decals object makes its renderer components through the factory methods that
// DS_Decals and DS_SkinnedDecals override.
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public class Decals : MonoBehaviour
    {
        protected virtual DecalsMeshRenderer AddDecalsMeshRendererComponentToGameObject(GameObject a_GameObject)
        {
            return a_GameObject.AddComponent<DecalsMeshRenderer>();
        }
    }

    public class SkinnedDecals : MonoBehaviour
    {
        protected virtual SkinnedDecalsMeshRenderer AddSkinnedDecalsMeshRendererComponentToGameObject(GameObject a_GameObject)
        {
            return a_GameObject.AddComponent<SkinnedDecalsMeshRenderer>();
        }
    }

    public class DecalsMeshRenderer : MonoBehaviour
    {
    }

    public class SkinnedDecalsMeshRenderer : MonoBehaviour
    {
    }

    public class DecalProjectorComponent : MonoBehaviour
    {
    }

    public class SkinnedDecalProjectorComponent : MonoBehaviour
    {
    }

    public class DecalProjectorGroup : MonoBehaviour
    {
    }

    public class SkinnedDecalProjectorGroup : MonoBehaviour
    {
    }
}
