/*
 * Runnable that sets its target object's active state to the configured value when run; the target
 * can be swapped through Object.
 */
using System;
using Runnables;
using UI;
using UnityEngine;

namespace Scripts.Effects
{
    public class GameObjectTogglerRunnableBehaviour : AbstractRunnableBehaviour
    {

        [SerializeField]
        private GameObject _object;
        
        public GameObject Object
        {
            get { return _object; }
            set { _object = value; }
        }

        [SerializeField]
        bool _active;

        public override void Run()
        {
            Object.SetActive(_active);
        }
    }
}
