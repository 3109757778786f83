/*
 * Moves objects outward from a point over _time seconds, each on its own coroutine. The end point
 * is the start plus the offset from the epicenter times distance, so farther objects travel
 * farther. With distance 2, an object 3 units away moves 6 more.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PushAwayBehaviour : MonoBehaviour
{
	[SerializeField]
	private float _time;

	[SerializeField]
	private float distance;

	[SerializeField]
	private AnimationCurve _curve = null;
	
	/// <summary>
	/// Takes the given list of objects, grabs their transforms, and pushes them away from the origin by the specified amount.
	/// </summary>
	/// <param name="origin"></param>
	/// <param name="list"></param>
	public void PushAwayFrom(GameObject origin, ICollection<GameObject> list)
	{
		Vector3 epicenter = origin.transform.position;
		
		foreach (GameObject go in list)
		{
			if (go != origin)
			{
				StartPush(go.transform, epicenter);
			}
		}
	}

	public void StartPush(Transform transformToPush, Vector3 epicenter)
	{
		StartCoroutine(PushAway(transformToPush, epicenter));
	}

	private IEnumerator PushAway(Transform pushedTransform, Vector3 epicenter)
	{
		Vector3 startPoint = pushedTransform.position;
		Vector3 direction = pushedTransform.position - epicenter;
		Vector3 endPoint = startPoint + (direction * distance);
		
		float timeElapsed = 0;

		// A negative _time skips the animation, and zero does too because the loop never runs. In
		// both cases the object jumps straight to the end point, and the final assignment also
		// snaps the last frame onto it.
		if (_time >= 0)
		{
			while(timeElapsed < _time)
			{
				float lerpValue = timeElapsed / _time;
			
				if (_curve != null)
				{
					// The curve remaps progress from 0 to 1 for easing. Lerp clamps the curve's
					// output to 0..1.
					lerpValue = _curve.Evaluate(lerpValue);
				}
			
				pushedTransform.position = Vector3.Lerp(startPoint, endPoint, lerpValue);
			
				yield return null;
			
				timeElapsed += Time.deltaTime;
			}
		}
		
		pushedTransform.position = endPoint;
	}
}
