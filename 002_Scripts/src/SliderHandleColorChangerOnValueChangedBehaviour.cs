using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is for situation where you have a fillable slider (background and fill are different).
/// </summary>
public class SliderHandleColorChangerOnValueChangedBehaviour : MonoBehaviour
{
    [SerializeField]
    private Slider _slider;
    /// <summary>
    /// <see cref="RectTransform.pivot"/>
    /// </summary>
    [SerializeField]
    private Image _sliderHandle;
    [SerializeField]
    private Gradient _valueGradient;

    void Awake()
    {
        // Reacts only to changes, so the handle keeps its colour until the slider first moves.
        _slider.onValueChanged.AddListener(this.ChangeColor);
    }

    void ChangeColor(float sliderValue)
    {
        // Divides by maxValue alone, so this is 0..1 only when minValue is 0; for example, 30 of a
        // maximum of 60 samples the gradient at 0.5.
        Color evalutedColor = this.EvaluateColor(sliderValue / _slider.maxValue);
        _sliderHandle.color = evalutedColor;
    }

    private Color EvaluateColor(float noramlizedValue)
    {
        var newColor = _valueGradient.Evaluate(noramlizedValue);

        return newColor;
    }
}
