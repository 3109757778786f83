/*
 * Serializable wrapper that exposes an inspector-assigned AudioClip through the read-only Clip
 * property.
 */
using System;
using UnityEngine;

namespace Scripts.SoundEffects
{
    [Serializable]
    public class BankedClip
    {
        [SerializeField] AudioClip _clip;
        
        public AudioClip Clip
        {
            get {
                return _clip;
            }
        }
    }
}
