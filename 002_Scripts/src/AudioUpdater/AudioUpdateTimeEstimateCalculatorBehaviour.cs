/*
 * Unity component that wraps an AudioUpdateTimeEstimateCalculator built on the singleton audio
 * updater adapter. It feeds the calculator the frame delta every Update and re-raises its
 * EstimateUpdated events with this component as sender. The adapter and calculator are created
 * lazily on first access, which Awake forces when it subscribes. OnDestroy unsubscribes and cleans
 * up only if a calculator was created.
 */
using System;
using UnityEngine;
using Utilities;

namespace AudioUpdater
{
    public class AudioUpdateTimeEstimateCalculatorBehaviour : MonoBehaviour, ITimeEstimateCalculator, ICleanable
    {
        public event EventHandler<EstimateUpdatedEventArgs> EstimateUpdated;

        private IAudioUpdaterAdapter _audioUpdaterAdapter;
        private IAudioUpdaterAdapter AudioUpdaterAdapter
        {
            get
            {
                if (_audioUpdaterAdapter == null)
                {
                    _audioUpdaterAdapter = SingletonBehaviour<ForceBandAudioUpdaterAdapterBehaviour>.Instance;
                }

                return _audioUpdaterAdapter;
            }
        }

        private ITimeEstimateCalculator _estimateCalculator;
        private ITimeEstimateCalculator EstimateCalculator
        {
            get
            {
                if (_estimateCalculator == null)
                {
                    // Built once. The calculator subscribes to the adapter's progress event in its
                    // constructor, so that subscription begins here.
                    _estimateCalculator = new AudioUpdateTimeEstimateCalculator(AudioUpdaterAdapter);
                }

                return _estimateCalculator;
            }
        }

        private void Awake()
        {
            EstimateCalculator.EstimateUpdated += EstimateCalculator_EstimateUpdated;
        }

        private void EstimateCalculator_EstimateUpdated(object sender, EstimateUpdatedEventArgs e)
        {
            if (EstimateUpdated != null)
            {
                EstimateUpdated(this, e);
            }
        }

        public void ResetEstimate()
        {
            EstimateCalculator.ResetEstimate();
        }

        private void Update()
        {
            UpdateEstimate(Time.deltaTime);
        }

        public void UpdateEstimate(float deltaTime)
        {
            EstimateCalculator.UpdateEstimate(deltaTime);
        }

        private void OnDestroy()
        {
            // Checking the backing field avoids creating a calculator, and looking up the adapter,
            // just to tear it down.
            if (_estimateCalculator != null)
            {
                _estimateCalculator.EstimateUpdated -= EstimateCalculator_EstimateUpdated;
                Cleanup();
            }
        }

        public void Cleanup()
        {
            EstimateCalculator.Cleanup();
        }
    }
}
