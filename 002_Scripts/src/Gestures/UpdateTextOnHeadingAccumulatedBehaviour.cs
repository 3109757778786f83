/*
 * Shows the hand movement reporter's accumulated heading in a UI text field, rewritten every frame
 * with default number formatting.
 */
namespace Gestures
{
	using Attributes;
	using UnityEngine;
	using UnityEngine.UI;

	internal class UpdateTextOnHeadingAccumulatedBehaviour : MonoBehaviour
	{
		#region Inspector Fields

		[Require]
		[SerializeField]
		private Text _textField;

		[Require]
		[SerializeField]
		private HandMovementGestureReporterBehaviour _movementReporter;

		#endregion

		#region Unity Methods

		private void Update()
		{
			_textField.text = _movementReporter.AccumulatedHeading.ToString();
		}

		#endregion
	}
}
