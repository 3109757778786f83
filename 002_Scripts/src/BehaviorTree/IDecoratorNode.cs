/*
 * Behavior tree node contract that takes a child node through SetChildNode.
 */
namespace BehaviorTree
{
    public interface IDecoratorNode : INode
    {
        void SetChildNode(INode node);
    }
}
