/*
 * Switches a set of optimized blur image effects on or off together; EnableBlur and DisableBlue
 * are fixed-value forms of SetBlurs, which takes the state as an argument.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class ToggleBlurBehaviour : MonoBehaviour
{

[SerializeField] private BlurOptimized[] _blurs;

    public void EnableBlur()
    {
        foreach(var blur in _blurs)
        {
            blur.enabled = true;
        }
    }

    public void DisableBlue()
    {
        foreach (var blur in _blurs)
        {
            blur.enabled = false;
        }
    }

    public void SetBlurs(bool status)
    {
        foreach (var blur in _blurs)
        {
            blur.enabled = status;
        }
    }

}
