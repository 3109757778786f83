/*
 * Dims this object's Text to _disabledAlpha while the assigned button is not interactable, and
 * restores the saved alpha once the button becomes interactable again. Update polls the button
 * every frame and changes the color only when the state flips.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UpdateTextAlphaWithButtonInteractableStateBehaviour : MonoBehaviour
{
    [SerializeField]
    [Attributes.Require]
    private Button _button;
    [SerializeField]
    private float _disabledAlpha;

    private Text _textComponent;

    private bool _wasInteractable;
    private float _previousTextAlpha;

    private void Awake()
    {
        _textComponent = GetComponent<Text>();
        // Seeds the restore value, so a button that starts interactable keeps the text's authored
        // alpha.
        _previousTextAlpha = _textComponent.color.a;

        SetTextColorFromInteractability(_button.IsInteractable());
    }

    private void Update()
    {
        if (_wasInteractable != _button.IsInteractable())
        {
            SetTextColorFromInteractability(_button.IsInteractable());
        }
    }

    private void SetTextColorFromInteractability(bool interactable)
    {
        float alpha = _previousTextAlpha;

        if (!interactable)
        {
            // Saves the current alpha before dimming, so that it can be restored later.
            _previousTextAlpha = _textComponent.color.a;
            alpha = _disabledAlpha;
        }

        Color color = _textComponent.color;

        color.a = alpha;
        _textComponent.color = color;

        _wasInteractable = interactable;
    }
}
