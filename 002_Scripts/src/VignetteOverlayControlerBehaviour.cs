/*
 * Scene-wide singleton that controls a vignette overlay image: it can show or hide the image's
 * GameObject and change its alpha while keeping the existing red, green and blue.
 */
using UnityEngine;
using UnityEngine.UI;

public class VignetteOverlayControlerBehaviour : SingletonBehaviour<VignetteOverlayControlerBehaviour>
{
    [SerializeField] private Image _vignette;

    public void TurnOffVignette()
    {
        _vignette.gameObject.SetActive(false);
    }

    public void TurnOnVignette()
    {
        _vignette.gameObject.SetActive(true);
    }

    public void SetAlphaOfVignette(float alpha)
    {
        var col = _vignette.color;
        var newCol = new Color(col.r, col.g, col.b, alpha);
        _vignette.color = newCol;
    }
}
