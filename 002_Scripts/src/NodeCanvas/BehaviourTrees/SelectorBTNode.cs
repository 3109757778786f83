/*
 * A NodeCanvas composite that hands its children to an inner BehaviorTree.SelectorNode and mirrors
 * that node's result. Executing calls Activate, which sets Running and activates the inner node.
 * When the inner node raises Evaluated, the status becomes Success or Failure and the event is
 * raised again with this node as sender.
 */
using NodeCanvas.BehaviourTrees;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
	[Icon("Selector", false)]
	[Category("Composites")]
	[Description("Sytavan internal replacement for selector node")]
	[Name("SelectorBTNode")]
	public class SelectorBTNode : BTComposite, BehaviorTree.INode
	{
		public event System.EventHandler<BehaviorTree.EvaluatedEventArgs> Evaluated;

		public override string name
        {
            // The editor shows the name in uppercase, wrapped in a rich text color tag.
            get { return string.Format("<color=#b3ff7f>{0}</color>", base.name.ToUpper()); }
        }

		/// <summary>
		/// The inner selector is created lazily with the graph's child nodes, and its Evaluated
		/// event is hooked exactly once.
		/// </summary>
		private BehaviorTree.INode SelectorNode
		{
			get
			{
				if (_selectorNode == null)
				{
					_selectorNode = new BehaviorTree.SelectorNode();
					// Children are added in connection order, and each target must implement
					// BehaviorTree.INode or the cast throws; connections made after the first
					// access are not picked up.
					foreach (var connection in outConnections) { ((BehaviorTree.SelectorNode)_selectorNode).Add((BehaviorTree.INode)connection.targetNode); }
					_selectorNode.Evaluated += SelectorNode_Evaluated;
				}
				return _selectorNode;
			}
		}

		public SelectorBTNode()
		{
		}

		private void SelectorNode_Evaluated(object sender, BehaviorTree.EvaluatedEventArgs e)
		{
			status = (e.Evaluation) ? Status.Success : Status.Failure;
			if (Evaluated != null) { Evaluated(this, e); }
		}

		public void Activate()
		{
            status = Status.Running;
			SelectorNode.Activate();
		}

		protected override Status OnExecute(Component agent, NodeCanvas.Framework.IBlackboard blackboard)
		{
            Activate();
			return base.OnExecute(agent, blackboard);
		}

		public void Cleanup()
		{
			SelectorNode.Cleanup();
			SelectorNode.Evaluated -= SelectorNode_Evaluated;
		}

		BehaviorTree.INode _selectorNode;

		public void Deactivate()
		{
            status = Status.Failure;
			SelectorNode.Deactivate();
		}

		public override void OnGraphStarted()
		{
			base.OnGraphStarted();
		}
	}
}
