/*
 * Holds the inspector list of per-language audio data and tracks the entry for the chosen
 * language. Awake makes the first list entry the default and builds a language-to-data map,
 * throwing DuplicateLanguageException if two entries share a language. Setting AudioLanguage
 * switches the current data through that map. SetCompleteFlag writes the same complete flag to
 * every entry.
 */
using System;
using System.Collections.Generic;
using Attributes;
using UnityEngine;
using Sytavan;

namespace AudioUpdater
{
    public class ForceBandAudioLanguageProviderBehaviour : MonoBehaviour
    {
        private AudioLanguage _audioLanguage;

        public AudioLanguage AudioLanguage{
            get{ return _audioLanguage; }
            set{
                _audioLanguage = value;
                // A language missing from the map leaves the current data unchanged, though the
                // stored language value still changes.
                SetAudioLanguage(value);
            }
        }

        [Require, SerializeField]
        private List<ForceBandAudioLanguageData> _audioData = new List<ForceBandAudioLanguageData>();

        /// <summary>
        /// Filled once in Awake. Keys are unique because a duplicate throws instead of overwriting.
        /// </summary>
        private Dictionary<AudioLanguage, ForceBandAudioLanguageData> _dataMap = new Dictionary<AudioLanguage, ForceBandAudioLanguageData>();

        private ForceBandAudioLanguageData _currentData;
        public ForceBandAudioLanguageData CurrentData
        {
            get
            {
                return _currentData;
            }
        }

        private void Awake()
        {
            // At least one entry is required. Index 0 is the default until a language is set.
            _currentData = _audioData[0];
            PopulateDataMap();
        }

        private void SetAudioLanguage(AudioLanguage language)
        {
            if (_dataMap.ContainsKey(language))
            {
                _currentData = _dataMap[language];
            }
        }

        public void SetCompleteFlag(bool complete)
        {
            foreach (var data in _audioData)
            {
                data.Complete = complete;
            }

            _currentData.Complete = complete;
        }

        private void PopulateDataMap()
        {
            foreach (var data in _audioData)
            {
                if (!_dataMap.ContainsKey(data.AudioLanguage))
                {
                    _dataMap.Add(data.AudioLanguage, data);
                }
                else
                {
                    var errorMessage = string.Format("Duplicate language detected in data: {0} already exists", data.AudioLanguage);
                    throw new DuplicateLanguageException(errorMessage);
                }
            }
        }
    }

    [Serializable]
    public class ForceBandAudioLanguageData
    {
        public string ManifestRelativePath;
        public AudioLanguage AudioLanguage;
        public int Revision = 9;
        public bool Complete;
    }

    

    public class DuplicateLanguageException : Exception
    {
        private const string _prefix = "DuplicateLanguageException + ";

        public DuplicateLanguageException(string message) : base(_prefix + message)
        {}
    }
}
