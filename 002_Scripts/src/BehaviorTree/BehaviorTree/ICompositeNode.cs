/*
 * Behavior tree node contract that also accepts child nodes through Add.
 */
namespace BehaviorTree.BehaviorTree
{
    public interface ICompositeNode : INode
    {
        void Add(INode childNode);
    }
}
