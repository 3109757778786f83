/*
 * Drives the glow of a decal material: before the puzzle is solved, AdjustGlow maps an input value
 * through an animation curve onto a named float property. The serialized reporter's Reported event
 * marks the puzzle solved, which freezes AdjustGlow, and starts a coroutine that fades both glow
 * and colour out over _fadeOutTime seconds. SetDecal swaps the serialized material for the decal's
 * current one, so later calls affect that material. Start subscribes to the reporter, so it must
 * be assigned.
 */
using UnityEngine;
using System.Collections;
using ModulePresentationV2;
using Edelweiss.DecalSystem;

namespace Scripts.ForceAwareness
{
	public class DecalGlowModifier : MonoBehaviour
	{
        [SerializeField]
        Color _startColor;

        [SerializeField]
		Color _endColor;

        [SerializeField]
        string _materialProperty;

        [SerializeField]
        AnimationCurve _animationInterpolationCurve;

        [SerializeField]
        AbstractMonitorBehaviour _puzzleSolvedReporter;

        [SerializeField]
        Material _material;

        [SerializeField]
        float _fadeOutTime;

        /// <summary>
        /// Once set, AdjustGlow stops writing so it cannot fight the fade-out.
        /// </summary>
        bool _solved;

        DS_Decals _decal;

        void Start()
        {
            _puzzleSolvedReporter.Reported += PuzzleSolvedReporter_Reported;
        }

        void PuzzleSolvedReporter_Reported(object sender, System.EventArgs e)
        {
            _solved = true;
            // Started by name, so the string must match the coroutine method's name.
            StartCoroutine("FadeOut");
        }

        public void SetMaterialColor( Color rarityColor )
        {
            _material.color = new Color(rarityColor.r, rarityColor.g, rarityColor.b, rarityColor.a);
        }

        public void SetDecal(DS_Decals decal)
        {
            _decal = decal;
            _material = _decal.CurrentMaterial;
        }

        public void AdjustGlow( float _glowValue)
        {
            // After the puzzle is solved, incoming glow values are ignored.
            if (!_solved)
            {
                float newGlowValue = _animationInterpolationCurve.Evaluate(_glowValue);
                _material.SetFloat(_materialProperty, newGlowValue);
            }
        }
            
        IEnumerator FadeOut()
        {
            float glowieness = _material.GetFloat(_materialProperty);
            float timer = _fadeOutTime;
            Color startColor = _material.color;

            while (timer > 0)
            {
                timer -= Time.deltaTime;

                // Glow falls linearly from 1 to 0 while the colour moves toward transparent; with
                // 2 seconds total and 1.5 remaining, glow is 0.75 and the colour is a quarter of
                // the way to clear.
                _material.SetFloat(_materialProperty, timer / _fadeOutTime);
                _material.color = Color.Lerp(startColor, Color.clear, 1 - (timer / _fadeOutTime));

                // Waits about one frame's duration before the next step.
                yield return new WaitForSeconds(Time.deltaTime);
            }
        }

        void OnDestroy()
        {
            // Checked because the reporter may already be destroyed during teardown.
            if (_puzzleSolvedReporter)
            {
                _puzzleSolvedReporter.Reported -= PuzzleSolvedReporter_Reported;
            }
        }
	}
}
