/*
 * Serializable list of clips that returns either a random entry or one chosen by index, and
 * returns null instead of throwing when nothing fits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scripts.SoundEffects
{
    [System.Serializable]
    public class AudioBank
    {
        [SerializeField] 
        private List<BankedClip> _clips;

        public BankedClip GetClip()
        {
            if(_clips.Count > 0)
            {
                // The integer Random.Range excludes its upper bound, so every index from 0 to
                // Count - 1 can be returned.
                return _clips[Random.Range(0, _clips.Count)];
            }

            return null;
        }

        public BankedClip GetClip(int clipIndex)
        {
            if (0 <= clipIndex && clipIndex < _clips.Count)
                return _clips[clipIndex];
            else 
            {
                Debug.LogError("Tried to play clip from a bank with invalid clip index " + clipIndex);
                return null;
            }
        }
    }
}
