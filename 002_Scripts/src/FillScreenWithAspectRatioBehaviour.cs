using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class FillScreenWithAspectRatioBehaviour : MonoBehaviour {
    /// <summary>
    /// The canvas scaler whose reference resolution we fill
    /// </summary>
    [SerializeField]
    private CanvasScaler _canvasScaler;

    /// <summary>
    /// What aspect ratio we are going to fill....
    /// </summary>
    [SerializeField]
    private float _aspectRatio;

    /// <summary>
    /// The reference to the rect transform we are going to size
    /// </summary>
    private RectTransform _rect;

	/// <summary>
	/// Setup the reference to our component
	/// </summary>
	private void Awake()
    {
        // RequireComponent guarantees that this cast finds a RectTransform.
        _rect = transform as RectTransform;
    }

	/// <summary>
	/// Fill the screen!
	/// </summary>
	void Start () {
        // The width is the reference width and the height follows the ratio, e.g. 1920 at 16/9
        // gives 1080. A zero ratio yields an infinite height.
        _rect.sizeDelta = new Vector2(_canvasScaler.referenceResolution.x, _canvasScaler.referenceResolution.x / _aspectRatio);
	}
}
