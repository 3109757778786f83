/*
 * Applies a full-screen post-process material to the camera image, choosing a cheaper material on
 * devices with little memory.
 */
using UnityEngine;

public class EnablePostProcessBehaviour : MonoBehaviour
{
    [SerializeField]
    private Material _mat;
    [SerializeField]
    private Material _low;

    private Material _postToUse;

    int _memory;

    void Awake()
    {
        _memory = SytavanPlatformUtils.GetDeviceMemoryInMB();

        // Devices reporting 512 MB or less use the low material. If the chosen material is unset,
        // the image is not blitted.
        if (_memory <= 512)
        {
            _postToUse = _low;
        }
        else
        {
            _postToUse = _mat;
        }
    }

    [ContextMenu("Sample Post")]
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (_postToUse != null)
        {
            Graphics.Blit(source, destination, _postToUse);
        }
    }
}
