/*
 * Shows the latest roll command speed from the hand reporter's CurrentSpeed in a UI text field,
 * rewritten every frame.
 */
namespace Scripts.Gestures.Behaviours
{
	using Attributes;
	using UnityEngine;
	using UnityEngine.UI;
	
	public class UpdateTextOnSpeedChangedBehaviour : MonoBehaviour
	{
		#region Inspector Fields

		[Require]
		[SerializeField]
		private Text _textField;

		[SerializeField]
		[Require]
		private global::Gestures.PlaceHandAtYourSideGestureReporterBehaviour _handDown;

		#endregion

		#region Unity Methods

		private void Update()
		{
			_textField.text = _handDown.CurrentSpeed.ToString();
		}

		#endregion
	}
}
