/*
 * Shows the speed reporter's AccumulatedSpeed in a UI text field, rewritten every frame with
 * default number formatting.
 */
namespace Scripts.Gestures.Behaviours
{
	using Attributes;
	using UnityEngine;
	using UnityEngine.UI;

	public class UpdateTextOnSpeedAccumulatedBehaviour : MonoBehaviour
	{
		#region Inspector Fields

		[Require]
		[SerializeField]
		private Text _textField;

		[Require]
		[SerializeField]
		private global::Gestures.ChangeSpeedGestureReporterBehaviour _movementReporter;

		#endregion

		#region Unity Methods

		private void Update()
		{
			_textField.text = _movementReporter.AccumulatedSpeed.ToString();
		}

		#endregion
	}
}
