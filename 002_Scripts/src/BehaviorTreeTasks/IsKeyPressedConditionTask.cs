/*
 * Passes while at least one of the configured keys is held down, testing each key with
 * Input.GetKey in array order.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Conditions")]
	public class IsKeyPressedConditionTask : ConditionTask
	{
		public KeyCode[] _keyCodes;

		protected override string info 
		{
			get 
			{
				string keyCodes = string.Empty;

				if (_keyCodes != null) 
				{
					foreach (KeyCode keyCode in _keyCodes) 
					{
						// Key names are joined with " or ", so Space and Return give "Space or
						// Return is pressed".
						if (!string.IsNullOrEmpty (keyCodes)) 
						{
							keyCodes += " or ";
						}

						keyCodes += keyCode;
					}
				}
				return string.Format("{0} is pressed", keyCodes);
			}
		}

		protected override bool OnCheck ()
		{
			bool result = false;
			// The loop stops at the first held key. An empty array leaves the result false.
			foreach(KeyCode code in _keyCodes)
			{
				if (Input.GetKey (code))
				{
					result = true;
					break;
				}
			}
			return result;
		}
	}
}
