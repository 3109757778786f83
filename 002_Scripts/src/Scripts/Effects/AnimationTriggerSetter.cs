/*
 * Fires a named trigger on an assigned Animator when FireTrigger is called.
 */
using UnityEngine;

namespace Scripts.Effects
{
	public class AnimationTriggerSetter : MonoBehaviour {

	    [SerializeField]
	    Animator _animator;
	    [SerializeField]
	    string _triggerName;

	    public void FireTrigger()
	    {
	        _animator.SetTrigger(_triggerName);
	    }
	}
}
