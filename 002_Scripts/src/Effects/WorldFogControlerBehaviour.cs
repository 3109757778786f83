/*
 * Eases the scene-wide fog color and fog density toward target values over a given time, each on
 * its own coroutine. A new request for the same property stops the running one and starts over
 * from the fog's present value, so color and density can animate at once but neither runs twice.
 * ColorDone and DensityDone fire only when a transition runs to its end.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Effects
{
    public class WorldFogControlerBehaviour : MonoBehaviour
    {
        public event EventHandler<EventArgs> ColorDone;
        public event EventHandler<EventArgs> DensityDone;

        private Coroutine _colorCorotine;
        private Coroutine _densityCorotine;

        private float _currentDensity;
        private Color _currentColor;

        public void ChangeFogColor(float time, Color newColor)
        {
            // The start point is read now, so a transition cut short by a new call resumes from
            // wherever the fog had got to.
            _currentColor = RenderSettings.fogColor;

            if (_colorCorotine == null)
            {
                _colorCorotine = StartCoroutine(ChangeFogColorCorotine(time, newColor));
            }
            else
            {
                StopCoroutine(_colorCorotine);
                _colorCorotine = null;
                _colorCorotine = StartCoroutine(ChangeFogColorCorotine(time, newColor));
            }
        }

        public void ChangeFogDensity(float time, float newDensity)
        {
            _currentDensity = RenderSettings.fogDensity;

            if (_densityCorotine == null)
            {
                _densityCorotine = StartCoroutine(ChangeFogDensityCorotine(time, newDensity));
            }
            else
            {
                StopCoroutine(_densityCorotine);
                _densityCorotine = null;
                _densityCorotine = StartCoroutine(ChangeFogDensityCorotine(time, newDensity));
            }
        }

        /// <summary>
        /// Yields before each update, so nothing changes on the calling frame and the first update
        /// uses an elapsed time of zero. With time 1 and frames of 0.25 s the lerp factors are 0,
        /// 0.25, 0.5 and 0.75, then the loop exits and the exact target is written. With time zero
        /// or less the loop is skipped, and the target and ColorDone are applied inside the
        /// StartCoroutine call.
        /// </summary>
        private IEnumerator ChangeFogColorCorotine(float time, Color newColor)
        {
            float _timeElapsed = 0;

            while (_timeElapsed < time)
            {
                yield return null;
                float percentComplete = Mathf.Clamp01(_timeElapsed / time);
                RenderSettings.fogColor = Color.Lerp(_currentColor, newColor, percentComplete);
                _timeElapsed += Time.deltaTime;
            }

            RenderSettings.fogColor = newColor;

            if(ColorDone != null)
            {
                ColorDone(this, EventArgs.Empty);
            }

            _colorCorotine = null;
        }

        private IEnumerator ChangeFogDensityCorotine(float time, float newDensity)
        {
            float _timeElapsed = 0;

            while (_timeElapsed < time)
            {
                yield return null;
                float percentComplete = Mathf.Clamp01(_timeElapsed / time);
                RenderSettings.fogDensity = Mathf.Lerp(_currentDensity, newDensity, percentComplete);
                _timeElapsed += Time.deltaTime;
            }

            RenderSettings.fogDensity = newDensity;

            if(DensityDone != null)
            {
                DensityDone(this, EventArgs.Empty);
            }

            _densityCorotine = null;
        }
    }
}
