using System;
using ConditionsV2;
using UnityEngine;

namespace Scripts.DataStructures
{
    /// <summary>
    /// Raises Passed once every listed active condition has been met, in any order. With no
    /// conditions listed it passes on Start. It passes at most once.
    /// </summary>
    public class MultiConditionProcessor : MonoBehaviour
    {
        [SerializeField]
        private AbstractActiveConditionBehaviour[] _conditions;

        public event EventHandler<EventArgs> Passed;

        private bool _hasPassed;

        /// <summary>
        /// Runs after every Awake in the scene, so listeners that subscribe in Awake hear a pass
        /// that is already due.
        /// </summary>
        private void Start()
        {
            if (_conditions != null)
            {
                foreach (AbstractActiveConditionBehaviour condition in _conditions)
                {
                    if (condition != null)
                    {
                        condition.Met += Condition_Met;
                    }
                }
            }

            Process();
        }

        private void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            Process();
        }

        private void Process()
        {
            if (_hasPassed || !AllConditionsMet())
            {
                return;
            }

            _hasPassed = true;
            if (Passed != null)
            {
                Passed(this, EventArgs.Empty);
            }
        }

        private bool AllConditionsMet()
        {
            if (_conditions != null)
            {
                foreach (AbstractActiveConditionBehaviour condition in _conditions)
                {
                    if (condition != null && !condition.IsMet)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private void OnDestroy()
        {
            if (_conditions != null)
            {
                foreach (AbstractActiveConditionBehaviour condition in _conditions)
                {
                    if (condition != null)
                    {
                        condition.Met -= Condition_Met;
                    }
                }
            }
        }
    }
}
