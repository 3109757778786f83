/*
 * Persists a per-card glow flag as a PlayerPrefs boolean, keyed by card ID, through a
 * PlayerPrefsAdapter created on first use.
 */
using Settings;
using UnityEngine;

namespace Scripts.ForceAwarenessInventory
{
    public class FirstTimeGlowStorageBehaviour : MonoBehaviour
    {
        PlayerPrefsAdapter _playerPrefsAdapter;
        PlayerPrefsAdapter PlayerPrefsAdapter
        {
            get
            {
                if (_playerPrefsAdapter == null)
                {
                    _playerPrefsAdapter = new PlayerPrefsAdapter();
                }

                return _playerPrefsAdapter;
            }
        }

        private string _playerPrefsKey = "NewCardGlow";

        public void SetPlayerPrefsKeyWithCardIDPrefix(int cardID, bool status)
        {
            string key = GetKey(cardID);

            PlayerPrefsAdapter.SetBool(key, status);
        }

        private void CardTouched(object sender, CardTouchedEventArgs e)
        {
            SetPlayerPrefsKeyWithCardIDPrefix(e.CardID, false);
        }

        /// <summary>
        /// Keys that were never set read as false, so a card glows only after its flag has been set
        /// to true.
        /// </summary>
        public bool GetValue(int cardID)
        {
            return PlayerPrefsAdapter.GetBool(GetKey(cardID), false);
        }

        /// <summary>
        /// Example: card ID 42 gives the key "42_NewCardGlow".
        /// </summary>
        private string GetKey(int cardID)
        {
            return cardID.ToString() + "_" + _playerPrefsKey;
        }
    }
}
