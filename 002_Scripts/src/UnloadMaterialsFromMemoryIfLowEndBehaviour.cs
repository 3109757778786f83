using UnityEngine;

public class UnloadMaterialsFromMemoryIfLowEndBehaviour : MonoBehaviour {
    /// <summary>
    /// An array of materials to unload from memory
    /// </summary>
    [SerializeField]
    private Material[] _materials;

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
    /// At scene start, if we are on a low end device, unload our materials from memory
    /// </summary>
    private void Start()
    {
        //If we aren't high end, unload from memory
        if (!_swapper.HighEnd)
        {
            foreach (var material in _materials)
            {
                // Destroying the asset affects every renderer that shares this material, not only
                // this object.
                Destroy(material);
            }
        }
    }
}
