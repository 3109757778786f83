/*
 * Plays one localized audio key whenever any listed condition reports Met, subscribing in Awake
 * and unsubscribing in OnDestroy. LocalizedAudioPlayerBehaviour.Play stops the current clip first,
 * so a later condition restarts the sound.
 */
using System.Collections.Generic;
using ConditionsV2;
using UnityEngine;

namespace Scripts.SoundEffects
{
    public class PlayLocalizedAudioOnConditionMetBehaviour : MonoBehaviour
    {
        #region Serialized Members
        [SerializeField]
        private LocalizedAudioPlayerBehaviour _localizedAudio;
        
        [SerializeField]
        private string _key;
        
        [SerializeField]
        private List<AbstractActiveConditionBehaviour> _conditions = new List<AbstractActiveConditionBehaviour>(); 

        #endregion // Serialized Members
        
        void Awake()
        {
            foreach (var condition in _conditions)
            {
                condition.Met += Condition_Met;
            }
        }

        void OnDestroy()
        {
            foreach (var condition in _conditions)
            {
                condition.Met -= Condition_Met;
            }
        }

        /// <summary>
        /// The event args are ignored; which condition fired makes no difference.
        /// </summary>
        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            _localizedAudio.Play(_key);
        }
    }
}
