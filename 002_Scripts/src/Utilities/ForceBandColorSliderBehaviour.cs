/*
 * Drives the force band LED colour from three UI sliders. Awake sends black to the app mode
 * adapter. After that, each slider change overwrites one channel of the stored colour and resends
 * the whole colour, so the other channels keep their last values.
 */
using Attributes;
using Connection;
using Connection.Behaviours;
using UnityEngine;
using UnityEngine.UI;

namespace Utilities
{
    public class ForceBandColorSliderBehaviour : MonoBehaviour
    {
        [SerializeField, Require]
        private Slider _redSlider;

        [SerializeField, Require]
        private Slider _greenSlider;

        [SerializeField, Require]
        private Slider _blueSlider;

        private IAppModeAdapter _appModeAdapter;
        private Color _color;

        /// <summary>
        /// Read from the ForceBandAppModeAdapterBehaviour singleton on first use, which happens in
        /// Awake, so that singleton must be available by then.
        /// </summary>
        private IAppModeAdapter AppModeAdapter
        {
            get
            {
                if (_appModeAdapter == null)
                {
                    _appModeAdapter = 
                        ForceBandAppModeAdapterBehaviour.Instance;
                }

                return _appModeAdapter;
            }
        }

        private void Awake()
        {
            // The LED starts black wherever the sliders sit, and stays so until a slider next
            // changes.
            _color = Color.black;
            AppModeAdapter.SetLED(_color);

            _redSlider.onValueChanged.AddListener(RedValueChanged);
            _greenSlider.onValueChanged.AddListener(GreenValueChanged);
            _blueSlider.onValueChanged.AddListener(BlueValueChanged);
        }

        private void RedValueChanged(float red)
        {
            _color.r = red;
            AppModeAdapter.SetLED(_color);
        }

        private void GreenValueChanged(float green)
        {
            _color.g = green;
            AppModeAdapter.SetLED(_color);
        }

        private void BlueValueChanged(float blue)
        {
            _color.b = blue;
            AppModeAdapter.SetLED(_color);
        }
    }
}
