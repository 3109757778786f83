/*
 * Plays one of several gesture animators by index after that index's delay. It first stops and
 * hides every animator, so only the chosen one ends up active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ForceAwarenessFTUE
{
	public class ForceAwarenessGestureAnimationPlayerBehaviour : MonoBehaviour
	{
		[SerializeField]
		[Attributes.Require]
		private List<Animator> _animators;
		[Attributes.Require]
		[SerializeField]
		private List<string> _animationNames;
		[SerializeField]
		[Attributes.Require]
		private	List<float> _delayTimes;

		public void DeactivateAnimations()
		{
			StopAllCoroutines();
			foreach (Animator animator in _animators)
			{
				animator.Stop();
				animator.gameObject.SetActive(false);
			}
			StopAllCoroutines();
		}

		public void PlayAnimation(int index)
		{
			StopAllCoroutines();
			StartCoroutine(DelayPlayingAnimation(index));
		}

		private IEnumerator DelayPlayingAnimation(int index)
		{
			// An index past the end of the delay list plays with no wait, but the animator list
			// must still contain that index. Each animator plays the state named after its own
			// GameObject.
			if(index <= _delayTimes.Count - 1)
			{
				yield return new WaitForSeconds(_delayTimes[index]);
			}
			DeactivateAnimations();
			_animators[index].gameObject.SetActive(true);
			_animators[index].Play(_animators[index].gameObject.name);
		}
	}
}
