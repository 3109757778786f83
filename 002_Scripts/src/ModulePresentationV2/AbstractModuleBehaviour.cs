/*
 * Unity component for a shown module that ends itself when any of its serialized end conditions is
 * met. Awake subscribes to each condition's Met event. A met condition calls Dismiss with its
 * resolution code, and Dismiss queues the object's destruction and raises Dismissed. Show returns
 * this object if it is already active in the scene and otherwise instantiates a copy, so a prefab
 * reference yields a new instance.
 */
using UnityEngine;

namespace ModulePresentationV2
{
    public abstract class AbstractModuleBehaviour<T> : AbstractModuleBehaviour where T : AbstractModuleBehaviour
    {
        public new T Show()
        {
            // The as cast yields null instead of throwing when the shown instance is not a T.
            return base.Show() as T;
        }
    }

    public abstract class AbstractModuleBehaviour : MonoBehaviour
    {
        [SerializeField] private ConditionsV2.AbstractActiveConditionBehaviour[] _endConditions;

        void Awake()
        {
            foreach (var endCondition in _endConditions)
            {
                if (endCondition != null)
                {
                    endCondition.Met += Condition_Met;
                }
                else
                {
                    Debug.LogError(string.Format("Null end condition encountered in an AbstractModuleBehaviour on a game object named '{0}'", name));
                }
            }
        }

        private void Condition_Met(object sender, ConditionsV2.ConditionMetEventArgs e)
        {
            Dismiss(e.ResolutionCode);
        }

        public event System.EventHandler<DismissedEventArgs> Dismissed;

        public class DismissedEventArgs : System.EventArgs
        {
            public int ResolutionCode;
        }

        public void Dismiss(int resolutionCode = 0)
        {
            // Unity's Destroy takes effect after the current update, so the Dismissed handlers
            // below still run on a live object.
            Destroy(gameObject);
            Debug.Log("Dismissed module with resolution code " + (ConditionsV2.ConditionResolution)resolutionCode);
            if (Dismissed != null)
            {
                Dismissed(this, new DismissedEventArgs() { ResolutionCode = resolutionCode });
            }
        }

        public AbstractModuleBehaviour Show()
        {
            AbstractModuleBehaviour instance;
            if (gameObject.activeInHierarchy)
            {
                instance = this;
            }
            else
            {
                instance = Instantiate(this);
            }
            return instance;
        }

        public void OnDestroy()
        {
            foreach (var endCondition in _endConditions)
            {
                if (endCondition != null)
                {
                    endCondition.Met -= Condition_Met;
                }
            }
        }
    }
}
