/*
 * Tests the BehaviorTree node library and the graph nodes built on NodeCanvas. Small helpers wire
 * decorators and composites around passive platform conditions. EngineHost.SetPlatform then
 * decides which conditions hold, and Evaluate reads the root's result. Two test doubles replace
 * real conditions. HoldsForReads counts reads, and Leaf answers only when the test calls Answer,
 * so asynchronous composites can be stepped one child at a time. The last three tests check the
 * collectible node and action through a blackboard, the droid's position and the collectible's
 * renderer.
 */
using System;
using Assets.Scripts.NodeCanvasTests;
using BehaviorTree;
using ConditionsV2;
using ModulePresentationV2;
using NodeCanvas;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using UnityEngine;
using Xunit;
using static Tests.Frameworks.Build;

namespace Tests.Frameworks
{
    public class BehaviourTreeTests : EngineTest
    {
        private static PassiveConditionNode On(RuntimePlatform platform)
        {
            return new PassiveConditionNode(new ApplicationPlatformCondition(platform));
        }

        private static T Decorate<T>(T decorator, INode child) where T : IDecoratorNode
        {
            decorator.SetChildNode(child);
            return decorator;
        }

        private static T Compose<T>(T composite, params INode[] children) where T : BehaviorTree.BehaviorTree.ICompositeNode
        {
            foreach (var child in children)
            {
                composite.Add(child);
            }

            return composite;
        }

        /// <summary>
        /// Subscribes before Activate and returns whatever was reported during the call. The result
        /// stays null if the node does not evaluate synchronously.
        /// </summary>
        private static bool? Evaluate(INode node)
        {
            bool? evaluation = null;
            node.Evaluated += (sender, e) => evaluation = e.Evaluation;
            node.Activate();
            return evaluation;
        }

        /// <summary>A condition that holds for its first reads only, counting them.</summary>
        private sealed class HoldsForReads : AbstractCondition
        {
            private readonly int _holdingReads;

            public HoldsForReads(int holdingReads)
            {
                _holdingReads = holdingReads;
            }

            public int Reads { get; private set; }

            public override bool IsMet
            {
                // Each read counts itself first, then holds while the count is within the limit.
                // With a limit of 2, reads 1 and 2 are true and read 3 is false. A limit of 0
                // never holds.
                get { return ++Reads <= _holdingReads; }
            }

            protected override void CleanupConditions()
            {
            }
        }

        /// <summary>A node of a graph that answers when told to (a leaf the composites can hold).</summary>
        private sealed class Leaf : BTNode, INode
        {
            public event EventHandler<EvaluatedEventArgs> Evaluated;

            public int Activations { get; private set; }

            /// <summary>
            /// Only counts. A Leaf never evaluates by itself, so its parent waits until the test
            /// calls Answer.
            /// </summary>
            public void Activate()
            {
                Activations++;
            }

            public void Answer(bool evaluation)
            {
                Evaluated(this, new EvaluatedEventArgs { Evaluation = evaluation });
            }

            public void Deactivate()
            {
            }

            public void Cleanup()
            {
            }
        }

        [Theory]
        [InlineData(RuntimePlatform.Android, true)]
        [InlineData(RuntimePlatform.IPhonePlayer, true)]
        [InlineData(RuntimePlatform.OSXEditor, false)]
        public void ATreeEvaluatesItsConditionsThroughSelectorSequenceAndDecorators(RuntimePlatform platform, bool expected)
        {
            // Traced by platform. On Android the sequence's Android condition holds, and the
            // succeeder covers its Windows child. On iPhone the sequence fails, but the double
            // inversion passes the iPhone condition through unchanged. On OSXEditor neither branch
            // holds.
            EngineHost.SetPlatform(platform);
            var tree = Compose(new SelectorNode(),
                Compose(new SequenceNode(), On(RuntimePlatform.Android), Decorate(new SucceederNode(), On(RuntimePlatform.WindowsPlayer))),
                Decorate(new InverterNode(), Decorate(new InverterNode(), On(RuntimePlatform.IPhonePlayer))));

            Assert.Equal(expected, Evaluate(tree));
        }

        [Theory]
        [InlineData(ParallelNode.EvaluationType.ReturnFirstEvaluation, false)]
        [InlineData(ParallelNode.EvaluationType.AndAllEvaluations, false)]
        [InlineData(ParallelNode.EvaluationType.ReturnFirstTrueEvaluation, true)]
        [InlineData(ParallelNode.EvaluationType.ReturnAnyTrueEvalutaion, true)]
        public void AParallelNodeCombinesItsChildrenAsItsEvaluationTypeSays(ParallelNode.EvaluationType type, bool expected)
        {
            // On Android the first child (iPhone) is false and the second is true.
            // First-evaluation and AND modes give false, and both true-seeking modes give true.
            EngineHost.SetPlatform(RuntimePlatform.Android);
            var parallel = Compose(new ParallelNode { NodeEvaluationType = type }, On(RuntimePlatform.IPhonePlayer), On(RuntimePlatform.Android));
            Assert.Equal(expected, Evaluate(parallel));
        }

        [Fact]
        public void RepeaterAndUntilFailRunTheirChildAgainAndReportSuccess()
        {
            var always = new HoldsForReads(0);
            // The repeater reads its never-holding child three times, once per repetition, and
            // still reports success.
            Assert.True(Evaluate(Decorate(new RepeaterNode(3), new PassiveConditionNode(always))));
            Assert.Equal(3, always.Reads);

            var twice = new HoldsForReads(2);
            // UntilFail reads true twice, stops at the third read's false, and reports success.
            Assert.True(Evaluate(Decorate(new UntilFailNode(), new PassiveConditionNode(twice))));
            Assert.Equal(3, twice.Reads);
        }

        [Fact]
        public void GraphCompositesRunTheirConnectedChildrenAndTakeTheirResultAsStatus()
        {
            var failing = new Leaf();
            var succeeding = new Leaf();
            var selector = new SelectorBTNode();
            selector.AddChild(failing);
            selector.AddChild(succeeding);
            var last = new Leaf();
            var sequence = new SequenceBTNode();
            sequence.AddChild(selector);
            sequence.AddChild(last);

            // Execution activates only the first child down the tree, the selector's failing leaf,
            // and returns Running. Each Answer then moves control to the next child.
            Assert.Equal(Status.Running, sequence.Execute(null, null));
            Assert.Equal(1, failing.Activations);
            failing.Answer(false);
            Assert.Equal(1, succeeding.Activations);
            succeeding.Answer(true);
            // The selector succeeds on its second child, and the sequence then runs its last leaf.
            // That leaf's false fails the sequence.
            Assert.Equal(Status.Success, selector.status);
            Assert.Equal(1, last.Activations);
            last.Answer(false);
            Assert.Equal(Status.Failure, sequence.status);
        }

        [Fact]
        public void TheCollectibleNodeShowsItsCollectibleWhileRunningAndHidesItOnReset()
        {
            var collectible = Make<BoxCollider>();
            var renderer = Add<MeshRenderer>(collectible.gameObject, "_sharedMaterials", new[] { new Material((Shader)null) });
            var node = new CollectibleBTNode();
            // The node finds its collectible through the blackboard variable with this name.
            SetField(node, "_collectibleGeometryName", "Holocron");
            var droid = new GameObject("Droid").transform;
            // The droid starts 5 units along x, not at the origin, so it has not picked the
            // collectible up.
            droid.position = new Vector3(5f, 0f, 0f);

            // An empty blackboard has no "Holocron" variable, so the node fails.
            Assert.Equal(Status.Failure, node.Execute(droid, Blackboard()));
            Assert.Equal(Status.Running, node.Execute(droid, Blackboard("Holocron", collectible.gameObject)));
            Assert.True(collectible.gameObject.activeSelf && collectible.enabled);
            // While running, the collectible is active and enabled and its material is yellow.
            // Reset hides it and turns it gray.
            Assert.Equal(Color.yellow, renderer.material.color);

            node.Reset();
            Assert.False(collectible.gameObject.activeSelf || collectible.enabled);
            Assert.Equal(Color.gray, renderer.material.color);
        }

        [Fact]
        public void ASelectorOverTheCollectibleNodeSucceedsOnceItsAgentPicksTheCollectibleUp()
        {
            var collectible = Make<BoxCollider>();
            Add<MeshRenderer>(collectible.gameObject, "_sharedMaterials", new[] { new Material((Shader)null) });
            var node = new CollectibleBTNode();
            SetField(node, "_collectibleGeometryName", "Holocron");
            var selector = new SelectorBTNode();
            selector.AddChild(node);
            var droid = new GameObject("Droid").transform;
            droid.position = new Vector3(5f, 0f, 0f);
            var blackboard = Blackboard("Holocron", collectible.gameObject);

            Assert.Equal(Status.Running, node.Execute(droid, blackboard));
            Assert.Equal(Status.Running, selector.Execute(droid, blackboard));
            // Moving the droid to the origin counts as the pickup, so the node succeeds and the
            // collectible is hidden.
            droid.position = Vector3.zero;
            Assert.Equal(Status.Success, node.Execute(droid, blackboard));
            // The selector's status follows its child's result without being executed again.
            Assert.Equal(Status.Success, selector.status);
            Assert.False(collectible.gameObject.activeSelf || collectible.enabled);
        }

        [Fact]
        public void TheCollectibleActionEndsWhenTheDroidEntersItsTrigger()
        {
            // The droid's layer is named BB8, and its collider must enter the trigger.
            ComponentsHost.DefineLayer(8, "BB8");
            var trigger = Make<BoxCollider>();
            trigger.isTrigger = true;
            Add<MeshRenderer>(trigger.gameObject, "_sharedMaterials", new[] { new Material((Shader)null) });
            var droid = Make<SphereCollider>();
            droid.gameObject.layer = 8;
            droid.transform.position = new Vector3(5f, 0f, 0f);
            var body = Add<Rigidbody>(droid.gameObject);
            // Without gravity the rigidbody stays where the test places it.
            body.useGravity = false;
            var action = new CollectibleAction();
            var blackboard = Blackboard("_collectible", trigger.gameObject);

            Assert.Equal(Status.Running, action.ExecuteAction(trigger, blackboard));
            Assert.Equal(Color.yellow, trigger.GetComponent<Renderer>().material.color);
            droid.transform.position = Vector3.zero;
            // Ticks once a frame for up to one second until the trigger registers the droid. The
            // trigger's object is then deactivated.
            Assert.Equal(Status.Success, TickUntilDone(action, blackboard, 1f, trigger));
            Assert.False(trigger.gameObject.activeSelf);
        }
    }
}
