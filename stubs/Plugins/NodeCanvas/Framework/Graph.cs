// Stand-in for the visual-scripting plug-in's graphs and nodes (NodeCanvas.Framework.Graph, Node,
// Connection).
// The app's graphs exist only as scene data, so Graph is an empty type that the app's
// IGraphAssignable names. A node keeps a status that its OnExecute sets, and its connections to its
// children; the stand-in's host-facing Execute, Reset and AddChild (marked below) drive and build
// it the way a graph would.
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public abstract class Graph
    {
    }

    /// <summary>A link from a node to one of the nodes it leads to.</summary>
    public class Connection
    {
        public Node targetNode { get; internal set; }
    }

    public abstract class Node
    {
        private readonly System.Collections.Generic.List<Connection> _outConnections = new System.Collections.Generic.List<Connection>();
        private Status _status = Status.Resting;

        /// <summary>The connections to the node's children, in their order.</summary>
        public System.Collections.Generic.List<Connection> outConnections
        {
            get { return _outConnections; }
        }

        /// <summary>
        /// Not part of the real plug-in: the stand-in's host-facing way to connect a child node
        /// after the others, as the graph editor would.
        /// </summary>
        public void AddChild(Node child)
        {
            _outConnections.Add(new Connection { targetNode = child });
        }

        /// <summary>The node's last result; Resting before the first execution and after a reset.</summary>
        public Status status
        {
            get { return _status; }
            protected set { _status = value; }
        }

        /// <summary>The [Name] given to the node's class, else the class name.</summary>
        public virtual string name
        {
            get
            {
                var nameAttribute = (NameAttribute)System.Attribute.GetCustomAttribute(GetType(), typeof(NameAttribute));
                return nameAttribute != null ? nameAttribute.name : GetType().Name;
            }
        }

        /// <summary>The node's work for one tick; by default it keeps its current status.</summary>
        protected virtual Status OnExecute(Component agent, IBlackboard blackboard)
        {
            return _status;
        }

        /// <summary>Runs when a node that has executed is reset.</summary>
        protected virtual void OnReset()
        {
        }

        /// <summary>Runs when the graph that holds the node starts.</summary>
        public virtual void OnGraphStarted()
        {
        }

        /// <summary>
        /// Not part of the real plug-in: the stand-in's host-facing tick. Runs OnExecute and keeps
        /// its result as the status.
        /// </summary>
        public Status Execute(Component agent, IBlackboard blackboard)
        {
            _status = OnExecute(agent, blackboard);
            return _status;
        }

        /// <summary>
        /// Not part of the real plug-in: the stand-in's host-facing reset. A node that is not resting
        /// goes back to Resting and OnReset runs; a resting node is left alone.
        /// </summary>
        public void Reset()
        {
            if (_status == Status.Resting)
            {
                return;
            }

            _status = Status.Resting;
            OnReset();
        }
    }
}
