/*
 * A behaviour tree node that checks for a collectible pickup each time it executes. Every
 * OnExecute reads the collectible GameObject from the blackboard by the serialized name, caches
 * its BoxCollider and material, and calls Activate, which marks the node Running and shows the
 * object in yellow with its trigger on. If the agent's position then lies inside the collider's
 * bounds, the node hides the object, raises Evaluated with true and returns Success. OnReset calls
 * Deactivate, which sets Resting, greys out the object and hides it.
 */
using System;
using NodeCanvas;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace Assets.Scripts.NodeCanvasTests
{
    [Description("Returns running until the user picks up the associated " +
		"collectible, at which point it returns true.")]
    [Name("CollectibleBTNode")]
    [Icon("Action", false)]
    public class CollectibleBTNode : BTNode, BehaviorTree.INode
    {
        [SerializeField]
        string _collectibleGeometryName;

        enum CollectibleState
        {
            Inactive, Collectible, Collected
        };

        IBlackboard _blackboard;
        GameObject _collectibleGeometry;
        BoxCollider _triggerVolume;
        Material _collectibleMaterial;
        public event System.EventHandler<BehaviorTree.EvaluatedEventArgs> Evaluated;

        public void Activate()
        {
            status = Status.Running;
            SetState(CollectibleState.Collectible);
        }

        public void Cleanup()
        {
        }

        public void Deactivate()
        {
            status = Status.Resting;
            SetState(CollectibleState.Inactive);
        }

        void SetState(CollectibleState state)
        {
            // Before the first execution no geometry is cached, so a Deactivate from OnReset
            // changes nothing visible.
            if (_collectibleGeometry == null)
            {
                return;
            }
            switch (state)
            {
                case CollectibleState.Inactive:
                    _collectibleMaterial.color = Color.gray;
                    _collectibleGeometry.SetActive(false);
                    _triggerVolume.enabled = false;
                    break;
                case CollectibleState.Collectible:
                    _collectibleMaterial.color = Color.yellow;
                    _collectibleGeometry.SetActive(true);
                    _triggerVolume.enabled = true;
                    break;
                case CollectibleState.Collected:
                    // Collected leaves the color as it is, so the yellow set by Activate just
                    // before stays on the hidden object.
                    _collectibleGeometry.SetActive(false);
                    _triggerVolume.enabled = false;
                    break;
            }
        }

        /// <summary>
        /// The blackboard variable is looked up by name on every execution. A missing value fails
        /// the node without touching visuals. An agent inside the trigger volume collects it, and
        /// the node reports true and succeeds.
        /// </summary>
        protected override Status OnExecute(Component agent, IBlackboard blackboard)
        {
            _blackboard = blackboard;
            _collectibleGeometry = _blackboard.GetValue<GameObject>(_collectibleGeometryName);
            if (_collectibleGeometry == null)
            {
                return Status.Failure;
            }
            _triggerVolume = _collectibleGeometry.GetComponent<BoxCollider>();
            _collectibleMaterial = _collectibleGeometry.GetComponent<Renderer>().material;
            Activate();
            // ClosestPointOnBounds returns the point itself when it lies inside the bounds box;
            // for bounds from -2 to 2 on each axis, an agent at (1,0,0) gets (1,0,0) back and
            // collects, while one at (5,0,0) gets (2,0,0) and does not.
            if (_triggerVolume.ClosestPointOnBounds(agent.transform.position) == agent.transform.position)
            {
                SetState(CollectibleState.Collected);
                if (Evaluated != null)
                {
                    Evaluated(this, new BehaviorTree.EvaluatedEventArgs { Evaluation = true });
                }
                return Status.Success;
            }

            return base.OnExecute(agent, blackboard);
        }

	    protected override void OnReset()
	    {
            base.OnReset();
		    Deactivate();
	    }
    }
}
