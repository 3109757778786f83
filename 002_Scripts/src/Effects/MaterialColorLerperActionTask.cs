/*
 * A NodeCanvas action that fades a MeshRenderer's material color from its current value to
 * _endColor over _duration seconds. It ends the action successfully once the fade completes.
 */
using HutongGames.PlayMaker;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace Effects
{
	[Category("Sytavan Tasks")]
	public class MaterialColorLerperActionTask : ActionTask
	{
		[RequiredField]
		public BBParameter<MeshRenderer> _meshRenderer;
		public Color _endColor;
		public float _duration;

		private float _elapsedTime;
		private Color _startColor;

		protected override void OnExecute()
		{
			_elapsedTime = 0f;
			// The start color is read when each run begins, so every run fades from whatever color
			// the last run left. Renderer.material gives this renderer its own material copy.
			_startColor = _meshRenderer.value.material.color;
			base.OnExecute();
		}

		protected override void OnUpdate()
		{
			_elapsedTime += Time.deltaTime;
			// With a duration of 2, the value is 0.25 after 0.5 s. Color.Lerp clamps anything past
			// 1. A zero duration gives an infinite ratio once any time has passed, so the action
			// ends on its first update.
			var interpolation = _elapsedTime / _duration;
			var currentColor = Color.Lerp(_startColor, _endColor, interpolation);
			_meshRenderer.value.material.color = currentColor;

			if (interpolation >= 1f)
			{
				EndAction(true);
			}
			base.OnUpdate();
		}
	}
}
