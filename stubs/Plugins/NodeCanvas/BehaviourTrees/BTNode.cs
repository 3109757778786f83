// Stand-in for the visual-scripting plug-in's behaviour-tree nodes (NodeCanvas.BehaviourTrees.BTNode
// and BTComposite), the bases of the app's own tree nodes. All the work is in Node.
namespace NodeCanvas.BehaviourTrees
{
    public abstract class BTNode : NodeCanvas.Framework.Node
    {
    }

    /// <summary>A node that runs child nodes (the app's composites run their own inner nodes).</summary>
    public abstract class BTComposite : BTNode
    {
    }
}
