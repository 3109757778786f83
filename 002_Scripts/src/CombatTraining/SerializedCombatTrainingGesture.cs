/*
 * Serializable pair of a lookup key and the Animator that plays a combat training gesture. The
 * fields are serialized so the Unity inspector can fill them, the constructor fills them from
 * code, and both are exposed read-only.
 */
using System;
using UnityEngine;

namespace CombatTraining
{
    /// <summary>
    /// Serialized object that contains gesture animations
    /// for combat training.
    /// </summary>
    [Serializable]
    public class SerializedCombatTrainingGesture
    {
        [SerializeField]
        string _key;

        [SerializeField]
        Animator _gestureAnimator;

        public SerializedCombatTrainingGesture(string key, Animator gestureAnimator){
            _key = key;
            _gestureAnimator = gestureAnimator;
        }

        public string Key
        {
            get{
                return _key;
            }
        }

        public Animator GestureAnimator
        {	
            get{
                return _gestureAnimator;
            }
        }
    }
}
