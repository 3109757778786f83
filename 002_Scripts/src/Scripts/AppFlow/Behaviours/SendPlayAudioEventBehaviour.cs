/*
 * Raises the static PlaySound event with a null sender, so a call from any instance reaches every
 * subscribed listener.
 */
using System;
using UnityEngine;

namespace Scripts.AppFlow.Behaviours
{
    public class SendPlayAudioEventBehaviour : MonoBehaviour
    {
        public static event EventHandler<System.EventArgs> PlaySound;

        public void SendPlaySoundEvent()
        {
            if(PlaySound != null)
            {
                PlaySound(null, EventArgs.Empty);
            }
        }
    }
}
