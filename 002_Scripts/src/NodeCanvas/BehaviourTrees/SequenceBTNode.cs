/*
 * A NodeCanvas composite that hands its children, in connection order, to an inner
 * BehaviorTree.SequenceNode built on first use. It maps that node's Evaluated result to Success or
 * Failure, then raises Evaluated again with itself as sender. Execution always calls Activate
 * first, which sets Running.
 */
using NodeCanvas.BehaviourTrees;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
	[Description("Sytavan internal replacement for node canvas sequencer")]
	[Category("Composites")]
	[Icon("Sequencer", false)]
	[Name("SequenceBTNode")]
	public class SequenceBTNode : BTComposite, BehaviorTree.INode
	{
		public event System.EventHandler<BehaviorTree.EvaluatedEventArgs> Evaluated;

		public override string name
        {
            get { return string.Format("<color=#bf7fff>{0}</color>", base.name.ToUpper()); }
        }

		private BehaviorTree.INode SequenceNode
		{
			get
			{
				if (_sequenceNode == null)
				{
					_sequenceNode = new BehaviorTree.SequenceNode();
					// Each target must implement BehaviorTree.INode, or the cast throws.
					foreach (var connection in outConnections) { ((BehaviorTree.SequenceNode)_sequenceNode).Add((BehaviorTree.INode)connection.targetNode); }
					_sequenceNode.Evaluated += SequenceNode_Evaluated;
				}
				return _sequenceNode;
			}
		}

		public SequenceBTNode()
		{
		}

		private void SequenceNode_Evaluated(object sender, BehaviorTree.EvaluatedEventArgs e)
		{
			status = (e.Evaluation) ? Status.Success : Status.Failure;
			if (Evaluated != null) { Evaluated(this, e); }
		}

		public void Activate()
		{
			status = Status.Running;
			SequenceNode.Activate();
		}

		protected override Status OnExecute(UnityEngine.Component agent, NodeCanvas.Framework.IBlackboard blackboard)
		{
			Activate();
			return base.OnExecute(agent, blackboard);
		}

		public void Cleanup()
		{
			SequenceNode.Cleanup();
			// Reading SequenceNode here builds the inner node if it was never used, only to unhook
			// it again.
			SequenceNode.Evaluated -= SequenceNode_Evaluated;
		}

		BehaviorTree.INode _sequenceNode;

		public void Deactivate()
		{
			// Unlike Activate, this leaves the status unchanged.
			SequenceNode.Deactivate();
		}
	}
}
