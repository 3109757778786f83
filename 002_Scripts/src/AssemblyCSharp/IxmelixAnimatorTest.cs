/*
 * Steps an Animator through a list of layer-0 states, setting each state's normalized time by hand
 * so that it spans _stateChangeTime seconds. The clock runs while vertical input is held, or while
 * idle until EventReached is called; after that, idling fades layer 1 in instead. Repeating
 * entries loop until a left mouse release clears ShouldRepeat, and after the last entry the
 * animator stops for good.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	[RequireComponent (typeof (Animator))]
	public class IxmelixAnimatorTest : MonoBehaviour 
	{
		[SerializeField]
		ActionCameraSequence[] _sequences;
		
		[SerializeField]
		float _stateChangeTime = 3f;

		string _idleStateName;
		
		bool _isIdling;
		Animator _animator;
		
		float _timer;
		int _currentStateIndex;
		bool _isDone;
		string _currentState;
		bool _eventHit;
		
		float _idleAmount;
		
		void Awake ()
		{
			_animator = GetComponent <Animator> ();
			// Needs at least one sequence, since the first state name is read here.
			_currentState = _sequences[0].StateName;
		}
		
		// Update is called once per frame
		void Update () 
		{
			if (_isDone)
				return;
			
			//for testing playlist no repeating
			if (Input.GetMouseButtonUp (0))
			{
				_sequences[_currentStateIndex].ShouldRepeat = false;
			}
		
			_isIdling = Input.GetAxis("Vertical") == 0f;
			
			if (_isIdling)
			{
				if (_eventHit)
				{
					_idleAmount += Time.deltaTime;
				}
				else
				{
					_timer += Time.deltaTime;
				}
			}
			else
			{
				_idleAmount -= Time.deltaTime;
				_timer += Time.deltaTime;
			}
			
			// Clamped so layer 1's weight stays in 0..1; with a deltaTime of 0.02, idling after
			// the event reaches full weight in 50 frames.
			_idleAmount = Mathf.Clamp01(_idleAmount);
			
			_animator.SetLayerWeight(1, _idleAmount);
			_animator.Play (_currentState, 0, _timer/_stateChangeTime);
			
			if (_timer >= _stateChangeTime)
			{
				_eventHit = false;
				_timer = 0f;
				
				if (_sequences[_currentStateIndex].ShouldRepeat)
				{
					return;
				}
				
				_currentStateIndex++;
				if (_currentStateIndex >= _sequences.Length)
				{
					_animator.Stop ();
					_isDone = true;
				}
				else
				{
					_currentState = _sequences[_currentStateIndex].StateName;
					_animator.Play (_currentState, 0, _timer/_stateChangeTime);
				}
			}
		}
		
		public void Idle ()
		{
			_isIdling = true;
		}
		
		public void EventReached ()
		{
			_eventHit = true;
		}
	}
	
	[System.Serializable]
	public class ActionCameraSequence
	{
		public string StateName;
		public bool ShouldRepeat;
	}
}
