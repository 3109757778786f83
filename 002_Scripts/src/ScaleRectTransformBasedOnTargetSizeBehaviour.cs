/*
 * Resizes one RectTransform to another's sizeDelta plus padding, at the end of the frame after
 * Start or after each SetSize call, and logs the target, computed and applied sizes.
 */
using System.Collections;
using UnityEngine;

public class ScaleRectTransformBasedOnTargetSizeBehaviour : MonoBehaviour
{
	[SerializeField]
	private RectTransform _transformToScale;
	[SerializeField]
	private RectTransform _targetTransform;
	[SerializeField]
	private float _heightPadding;
	[SerializeField]
	private float _widthPadding;

	public void Start()
	{
		SetSize();
	}

	public void SetSize()
	{
		StartCoroutine(Wait());
	}

	private IEnumerator Wait()
	{
		yield return new WaitForEndOfFrame();
		GetSizes();
	}

	private void GetSizes()
	{
		Debug.Log("TARGET SIZE: " + _targetTransform.sizeDelta);
		// Example: a target of 200×100 with width padding 20 and height padding 10 gives 220×110.
		Vector2 newSize = new Vector2(_targetTransform.sizeDelta.x + _widthPadding, _targetTransform.sizeDelta.y + _heightPadding);
		Debug.Log("NEW SIZE : "+ newSize);
		_transformToScale.sizeDelta = newSize;
		Debug.Log("TRANSFORM SIZE: " + _transformToScale.sizeDelta);
	}
}
