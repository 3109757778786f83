/*
 * Sets the shared vignette overlay's alpha while this object exists and sets it back to 1 when the
 * object is destroyed.
 */
using UnityEngine;

public class SetVignetteAlphaBehaviour : MonoBehaviour
{
    [SerializeField, Range(0f, 1f)]
    private float _alpha;

    private VignetteOverlayControlerBehaviour _controler;

    void Awake()
    {
        _controler = SingletonBehaviour<VignetteOverlayControlerBehaviour>.Instance;

        _controler.SetAlphaOfVignette(_alpha);
    }

    void OnDestroy()
    {
        // Always resets to 1, not to the value before Awake.
        _controler.SetAlphaOfVignette(1f);
    }
}
