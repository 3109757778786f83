/*
 * Shows the total number of unopened holocrons reported by the band's force awareness adapter, and
 * leaves the text empty when that total is zero or less. Start looks up the adapter singleton,
 * subscribes to its count event and asks for counts. Each opened holocron cube then triggers
 * another request, and every reply replaces the number shown.
 */
using Attributes;
using Connection;
using Connection.Behaviours;
using ForceAwareness;
using StaticData;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.ForceAwarenessInventory
{
    public class ShowRemainingUnoppenedHolocronBehaviour : MonoBehaviour
    {
        [SerializeField, Require] private Text _textField;
        [Require, SerializeField] private global::ForceAwareness.BandToAppHolocronTransferBehaviour _bandToAppHolocrons;

        private ForceBandForceAwarenessAdapterBehaviour _forceAwarenessAdapter;

        private int _currentCount;

        private void Start()
        {
            _forceAwarenessAdapter = ForceBandForceAwarenessAdapterBehaviour.Instance;

           

            if (_forceAwarenessAdapter != null)
            {
                Debug.Log("<color=green> Found a forceAwareness Adapter </color>");
                _forceAwarenessAdapter.HolocronCountReceived += ForceAwarenessAdapter_HolocronCountReceived;
                // The request comes after subscribing, so a reply delivered during this call still
                // reaches the handler.
                _forceAwarenessAdapter.CheckForHoloCounts();
            }
            else
            {
                Debug.Log("<color=green>Did NOT find a forceAwareness Adapter </color>");
            }

            // Subscribed even when no adapter was found, and then the handler does nothing.
            HolocronCubeBehaviour.HolocronCubeOpened += HolocronCubeBehaviour_HolocronCubeOpened;
        }

        /// <summary>
        /// This handler is on a static event, so OnDestroy detaches it to stop the event from
        /// holding this destroyed object.
        /// </summary>
        private void HolocronCubeBehaviour_HolocronCubeOpened(object sender, HolocronCubeOpenEventArgs e)
        {
            if (_forceAwarenessAdapter == null)
            {
                return;
            }
            _forceAwarenessAdapter.CheckForHoloCounts();
        }

        /// <summary>
        /// we got the counts from the band.
        /// </summary>
        private void ForceAwarenessAdapter_HolocronCountReceived(object sender, HolocronCountReceivedEventArgs e)
        {

            int count = 0;

            Debug.Log("<color=green>Counting Holocrons </color>");
            // Adds up the counts of every entry in the reply; for example, counts of 2 and 1
            // display as 3.
            foreach (var item in e.RarityCounts)
            {
                Debug.Log("<color=green>Counting Holocrons" + item.Key + " = " + item.Value + "</color>");
                count += item.Value;
            }
            _currentCount = count;

            _textField.text = GetString();
        }

        private string GetString()
        {
            string holoCountString = string.Format("{0}", _currentCount);
            // A total of zero or below shows an empty text rather than "0".
            if (_currentCount <= 0)
            {
                holoCountString = string.Empty; 
            }
            return holoCountString;
        }

        private void OnDestroy()
        {
            HolocronCubeBehaviour.HolocronCubeOpened -= HolocronCubeBehaviour_HolocronCubeOpened;
            if (_forceAwarenessAdapter != null)
            {
                _forceAwarenessAdapter.HolocronCountReceived -= ForceAwarenessAdapter_HolocronCountReceived;
            }
        }
    }
}
