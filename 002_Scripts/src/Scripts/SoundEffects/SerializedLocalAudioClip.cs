/*
 * Inspector entry that pairs a key with a file suffix and, on request, loads the matching
 * AudioClip for the active I2 localization language from Resources. The language name picks a
 * two-letter prefix. The path is the base path, that prefix and the suffix joined with no
 * separators added.
 */
using System;
using I2.Loc;
using UnityEngine;

namespace Scripts.SoundEffects
{
    [Serializable]
    public class SerializedLocalAudioClip
    {
        [SerializeField] 
        private string _key;
        [SerializeField] 
        private string _fileNameSuffix;
        [SerializeField] 
        private string _audioFileBasePath = "Audio/";
        
        public string Key { get { return _key; } }
        
        public AudioClip GetAudioClipForCurrentLanguage()
        {
            const string english = "English";
            const string french = "French";
            const string italian = "Italian";
            const string german = "German";
            const string spanish = "Spanish";
            const string japanese = "Japanese";
            const string chinese = "Chinese (Simplified)";
            const string simplifiedChinese = "SimplifiedChinese";
            const string korean = "Korean";

            string currentLanguage = LocalizationManager.CurrentLanguage;
            // The English prefix is the default, so any language not listed below falls back to
            // the English file.
            string fileName = "EN_" + _fileNameSuffix;
            
            Debug.Log("LocalizedAudioPlayerBehaviour.GetAudioClipForCurrentLanguage - Determining audio clip for language: " 
                      + LocalizationManager.CurrentLanguage);
            
            // Compares exact language names; both Chinese names share the ZH prefix.
            switch (currentLanguage)
            {
                case english:
                    fileName = "EN_" + _fileNameSuffix;
                    break;
                case french:
                    fileName = "FR_" + _fileNameSuffix;
                    break;
                case italian:
                    fileName = "IT_" + _fileNameSuffix;
                    break;
                case german:
                    fileName = "DE_" + _fileNameSuffix;
                    break;
                case spanish:
                    fileName = "ES_" + _fileNameSuffix;
                    break;
                case japanese:
                    fileName = "JA_" + _fileNameSuffix;
                    break;
                case chinese:
                case simplifiedChinese:
                    fileName = "ZH_" + _fileNameSuffix;
                    break;
                case korean:
                    fileName = "KO_" + _fileNameSuffix;
                    break;
            }

            // Example: with the default base path, suffix "Intro" and French active, this loads
            // "Audio/FR_Intro".
            return LoadAudioClipFromFileName(fileName);
        }

        private AudioClip LoadAudioClipFromFileName(string fileName)
        {
            Debug.Log("LocalizedAudioPlayerBehaviour.LoadAudioClipFromFileName - Getting localized audio clip for filename: " + fileName);
            // Resources.Load returns null when no asset exists at the path, and the as cast gives
            // null for an asset that isn't an AudioClip, so callers can receive null.
            var audioClip = Resources.Load(_audioFileBasePath + fileName, typeof(AudioClip)) as AudioClip;
            return audioClip;
        }
    }
}
