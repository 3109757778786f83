/*
 * Plays the assigned audio bank whenever any SendPlayAudioEventBehaviour raises its static
 * PlaySound event.
 */
using System;
using Scripts.SoundEffects;
using UnityEngine;

namespace Scripts.AppFlow.Behaviours
{
    public class PlayAudioEventListner : MonoBehaviour
    {
        [SerializeField]
        private BankedAudioSourceBehaviour _audioBank;

        [SerializeField]
        private AudioSource _audioSource;

        private void Awake()
        {
            // The event is static, so the matching unsubscribe in OnDestroy is what stops a
            // destroyed component from still being called.
            SendPlayAudioEventBehaviour.PlaySound += SendPlayAudioEventBehaviour_PlaySound;
        }

        private void SendPlayAudioEventBehaviour_PlaySound(object sender, EventArgs e)
        {
            _audioBank.Play();
        }

        private void OnDestroy()
        {
            SendPlayAudioEventBehaviour.PlaySound -= SendPlayAudioEventBehaviour_PlaySound;
        }
    }
}
