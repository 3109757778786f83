/*
 * Unity component that supplies a SequenceNode to its composite base class and passes Activate and
 * Deactivate to that node.
 */
using BehaviorTree.BehaviorTree;
using BehaviorTree.BehaviorTree.Behaviours;


namespace BehaviorTree
{
	public class SequenceNodeBehaviour : AbstractCompositeNodeBehaviour
	{
		public override void Activate()
		{
			_node.Activate();
		}
		protected override ICompositeNode GetNewNode()
		{
			return new SequenceNode();
		}

		public override void Deactivate()
		{
			_node.Deactivate();
		}
	}
}
