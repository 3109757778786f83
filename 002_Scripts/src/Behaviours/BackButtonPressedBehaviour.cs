/*
 * Lazily created singleton that routes an Escape release, after a press, to the most recently
 * pushed listener, or to the default listener when the stack is empty. A pushed listener is popped
 * when it fires, so each one handles a single press.
 */
using System.Collections.Generic;
using UnityEngine;
using Util;

namespace Behaviours
{
	public class BackButtonPressedBehaviour : LazySingletonBehaviour<BackButtonPressedBehaviour>, IActionListenable
	{
		private System.Action _defaultListener;
		private bool _backKeyPressed;
		private Stack<System.Action> _consumers = new Stack<System.Action>();
		
		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				_backKeyPressed = true;
			}
			else if(Input.GetKeyUp(KeyCode.Escape) && _backKeyPressed)
			{
				if (_consumers.Count > 0)
				{
					System.Action action = _consumers.Pop();
					action();
				}
				else
				{
					// A default listener must be set before the first release that finds the stack
					// empty.
					_defaultListener();
				}
			}
		}
		
		
		public void AddActionListener(System.Action action)
		{
			_consumers.Push(action);
		}

		public System.Action PopActionListener()
		{
			return _consumers.Count > 0 ? _consumers.Pop() : null;
		}
        
        public void SetDefaultActionListener(System.Action action)
        {
            _defaultListener = action;
        }
	}
}
