/*
 * Fades a Projector's material color linearly between two colors, following the base class's
 * interpolation value.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace Effects
{
	[RequireComponent(typeof(Projector))]
	class ProjectorColorFaderBehaviour : AbstractClampedInterpolatorBehaviour
	{
		private Projector _projector;

		[SerializeField]
		private Color _fadeStartColor = Color.white;
		[SerializeField]
		private Color _fadeEndColor = Color.white;

		protected override void Awake()
		{
			base.Awake();
			_projector = GetComponent<Projector>();
			// The projector gets its own copy of the material, so color changes here do not show
			// on other projectors that share the original.
			_projector.material = Instantiate(_projector.material);
		}

		protected override void ApplyInterpolatedValue(float samplingValue)
		{
			// The value is used directly as the lerp factor, so 0.5 gives the color halfway
			// between start and end.
			_projector.material.color = Color.Lerp(_fadeStartColor, _fadeEndColor, samplingValue);
		}
	}
}
