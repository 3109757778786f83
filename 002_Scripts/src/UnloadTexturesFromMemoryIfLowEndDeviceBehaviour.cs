using UnityEngine;

public class UnloadTexturesFromMemoryIfLowEndDeviceBehaviour : MonoBehaviour {
    /// <summary>
    /// An array of textures to unload from memory
    /// </summary>
    [SerializeField]
    private Texture[] _texutres;

    /// <summary>
    /// Our instance of the swapper, for low end info
    /// </summary>
    private HighAndLowEndMaterialSwapperBehaviour _swapper;

    /// <summary>
    /// Setup references
    /// </summary>
    private void Awake()
    {
        // Resolved in Awake so Start can read HighEnd. The swapper singleton must already exist at
        // that point.
        _swapper = SingletonBehaviour<HighAndLowEndMaterialSwapperBehaviour>.Instance;
    }

    /// <summary>
    /// At scene start, if we are on a low end device, unload our textures from memory
    /// </summary>
    private void Start()
    {
        //If we aren't high end, unload from memory
        if (!_swapper.HighEnd)
        {
            foreach (var texture in _texutres)
            {
				// Null entries are skipped, so unassigned array slots are allowed.
				if(texture != null) {
					Debug.Log ("UnloadTexturesFromMemoryIfLowEndDeviceBehaviour: UNLOADING ");
                	// Removes the texture asset from every material that references it.
                	Destroy(texture);
				}
            }
        }
    }
}
