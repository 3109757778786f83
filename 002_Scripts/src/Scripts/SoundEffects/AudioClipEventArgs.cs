/*
 * Event data that carries one AudioClip, which can be changed after construction.
 */
using System;
using UnityEngine;

namespace Scripts.SoundEffects
{
    public class AudioClipEventArgs : EventArgs
    {
        public AudioClipEventArgs(AudioClip clip)
        {
            Clip = clip;
        }

        public AudioClip Clip { get; set; }
    }
}
