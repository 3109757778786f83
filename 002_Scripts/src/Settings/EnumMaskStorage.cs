/*
 * Stores a set of enum flags as one int in player prefs under a given key. IsSet tests bits
 * against the saved mask, and Set turns bits on or off and writes the mask back. The default mask
 * is used whenever the key is unsaved.
 */
using System;
using UnityEngine;

namespace Settings
{
    public class EnumMaskStorage<EnumMask> : IEnumMaskStorage<EnumMask> where EnumMask : struct, IConvertible
    {
        protected int _defaultMask;

        protected string _key;

        public EnumMaskStorage(string key, int defaultMask)
        {
            _defaultMask = defaultMask;
            _key = key;
        }

        /// <summary>
        /// Private, so every instance must be built with a key and a default mask.
        /// </summary>
        private EnumMaskStorage()
        {

        }

        private PlayerPrefsAdapter _playerPrefsAdapter;

        private PlayerPrefsAdapter PlayerPrefsAdapter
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

        public int IntValue
        {
            get
            {
                return PlayerPrefsAdapter.GetInt(_key, _defaultMask);
            }
        }

        private void Awake()
        {
            if (!PlayerPrefs.HasKey(_key))
            {
                PlayerPrefsAdapter.SetInt(_key, _defaultMask);
            }
        }

        public bool IsSet(EnumMask entry)
        {
            int mask = PlayerPrefsAdapter.GetInt(_key, _defaultMask);
            // Example: saved mask 5 (binary 101). An entry of 4 gives 4 & 5 = 4, so true; an entry
            // of 2 gives 0, so false. An entry whose value is 0 is never reported as set.
            return (Convert.ToInt32(entry) & mask) != 0;
        }

        public void Set(EnumMask menuItem, bool isSet)
        {
            int mask = PlayerPrefsAdapter.GetInt(_key, _defaultMask);
            
            if (isSet)
            {
                mask |= Convert.ToInt32(menuItem);
            }
            else
            {
                // Clears only the entry's bits: mask 5 with entry 4 gives 5 & ~4 = 1.
                mask &= ~(Convert.ToInt32(menuItem));
            }

            PlayerPrefsAdapter.SetInt(_key, mask);
        }

        public void ResetToDefault()
        {
            PlayerPrefsAdapter.SetInt(_key, _defaultMask);
        }

        public void SetAll()
        {
            // -1 has every bit set in two's complement, so every nonzero entry reads as set.
            PlayerPrefsAdapter.SetInt(_key, -1);
        }
    }
}
