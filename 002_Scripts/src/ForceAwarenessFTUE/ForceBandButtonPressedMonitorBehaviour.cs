/*
 * Turns a force band button press into a blackboard flag and a Reported event. Start subscribes to
 * the button-press adapter singleton, which is fetched lazily and cached, and OnDestroy
 * unsubscribes. Each press sets the named blackboard boolean to true and raises Reported for
 * listeners such as the one-shot condition tasks.
 */
using ModulePresentationV2;
using Connection;
using Connection.Behaviours;
using NodeCanvas.Framework;
using Scripts.Connection;
using UnityEngine;

namespace ForceAwarenessFTUE
{
	public class ForceBandButtonPressedMonitorBehaviour : AbstractMonitorBehaviour
	{
		[Attributes.Require]
		[SerializeField]
		private Blackboard _blackboard;
		[Attributes.Require]
		[SerializeField]
		private string _blackBoardValueName;

		private IButtonPressAdapter _buttonPressedAdapter;
		private IButtonPressAdapter ButtonPressedAdapter
		{
			get
			{
				if(_buttonPressedAdapter == null)
				{
					_buttonPressedAdapter = SingletonBehaviour<ForceBandButtonPressAdapterBehaviour>.Instance;
				}
				return _buttonPressedAdapter;
			}
		}

		void Start()
		{
			ButtonPressedAdapter.ButtonPressReceived += ButtonPressedAdapter_ButtonPressReceived;
		}

		void ButtonPressedAdapter_ButtonPressReceived(object sender, ButtonPressReceivedEventArgs e)
		{
			// This component only ever sets the flag to true; it never resets it.
			_blackboard.SetValue(_blackBoardValueName, true);
			OnReported(System.EventArgs.Empty);
		}

		void OnDestroy()
		{
			ButtonPressedAdapter.ButtonPressReceived -= ButtonPressedAdapter_ButtonPressReceived;
		}
	}
}
