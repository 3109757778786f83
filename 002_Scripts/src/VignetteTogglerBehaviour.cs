/*
 * On Awake, shows or hides the shared vignette overlay according to the serialized flag, through
 * the controller singleton's instance.
 */
using UnityEngine;

public class VignetteTogglerBehaviour : MonoBehaviour
{
    [SerializeField] private bool _setActive;

    private VignetteOverlayControlerBehaviour _controler;

    private void Awake()
    {
        _controler = VignetteOverlayControlerBehaviour.Instance;
        if(_setActive)
        {
            _controler.TurnOnVignette();
        }
        else
        {
            _controler.TurnOffVignette();
        }
    }
}
