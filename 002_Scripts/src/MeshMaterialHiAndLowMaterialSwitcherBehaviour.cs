/*
 * On Awake, when the shared swapper reports a low-end device, this fills every material slot of
 * the MeshRenderer with the one low material. The slot count stays the same, and nothing changes
 * on high-end devices.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class MeshMaterialHiAndLowMaterialSwitcherBehaviour : MonoBehaviour
{
    [SerializeField]
    private Material _lowMaterial;

    private MeshRenderer _renderer;

    private HighAndLowEndMaterialSwapperBehaviour _swapper;

    /// <summary>
    /// Read from the singleton on first use, which happens in Awake, so the swapper must exist by
    /// then.
    /// </summary>
    private HighAndLowEndMaterialSwapperBehaviour Swapper
    {
        get
        {
        if(_swapper == null)
        {
            _swapper = HighAndLowEndMaterialSwapperBehaviour.Instance;
        }

        return _swapper;
        }
    }

    private void Awake()
    {
        _renderer = GetComponent<MeshRenderer>();
        if (!Swapper.HighEnd)
        {
                // Destroys all materials instanced
            int length = _renderer.materials.Length;
            for(int i = 0; i < length; i++)
            {
                Destroy(_renderer.materials[i]);
            }

            // The replacement array has the same length, so every submesh still gets a material,
            // and all slots point at the one shared low material.
            Material[] lowMaterials = new Material[length];
            for(int i = 0; i < length; i++)
            {
                lowMaterials[i] = _lowMaterial;
            }

            _renderer.materials = lowMaterials;
        }
    }

}
