/*
 * Composite node that starts all of its children at once and counts their true and false results
 * as they arrive. After each result, IsReadyForEvaluation asks whether the chosen EvaluationType
 * lets the node finish. If it does, GetEvaluationValue turns the tallies into one boolean, and
 * SendEvaluation deactivates every child and clears the tallies before raising Evaluated. Results
 * that arrive while the node is inactive are ignored, so a finished node stays quiet until it is
 * activated again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BehaviorTree.BehaviorTree;

namespace BehaviorTree
{
    public class ParallelNode : ICompositeNode
    {
        private bool _activated;
        /// <summary>
        /// Running counts for the current activation; their sum is compared with the child count to
        /// tell when every child has answered.
        /// </summary>
        private int _numTrueEvaluations;
        private int _numFalseEvaluations;

        public enum EvaluationType
        {
            /// <summary>
            /// Terminate as soon as any child node evalutes.
            /// </summary>
            ReturnFirstEvaluation,
            
            /// <summary>
            /// Wait until all child nodes have evaluated.
            /// </summary>
            AndAllEvaluations,
            
            /// <summary>
            /// Terminates as soon as any child node evaluates as true, otherwise terminates after all child nodes have evaluated.
            /// </summary>
            ReturnFirstTrueEvaluation,
            
            
            /// <summary>
            /// Terminates after all child nodes have evaluated, returns true if any child node evaluates to true.
            /// </summary>
            ReturnAnyTrueEvalutaion
        }

        /// <summary>
        /// Defaults to ReturnFirstEvaluation, the first enum member, when never set.
        /// </summary>
        public EvaluationType NodeEvaluationType { get; set; }

        public event EventHandler<EvaluatedEventArgs> Evaluated;

        private List<INode> _childNodes = new List<INode>();

        public void Activate()
        {
            // The flag is set before the children start, so a child that reports during its own
            // Activate call is already counted.
            _activated = true;
            if (_childNodes.Count > 0)
            {
                foreach (var childNode in _childNodes)
                {
                    childNode.Activate();

                }

            }
            else
            {
                throw new NoChildNodesException();
            }
        }

        public void Deactivate()
        {
            foreach (INode childNode in _childNodes)
            {
                childNode.Deactivate();
            }
            _activated = false;
            // Clearing the tallies here readies the counts for the next activation; Activate
            // itself does not reset them.
            ResetEvaluationsTally();
        }

        public void Cleanup()
        {
            foreach (INode childNode in _childNodes)
            {
                childNode.Evaluated -= ChildNodeEvaluated;
            }
        }

        public void Add(INode childNode)
        {
            childNode.Evaluated += ChildNodeEvaluated;
            _childNodes.Add(childNode);
        }

        private void ChildNodeEvaluated(object sender, EvaluatedEventArgs args)
        {
            // Results that arrive while inactive, such as late ones after the node has finished,
            // are dropped.
            if (_activated)
            {
                TallyEvaluations(args.Evaluation);
                // Example with three children under ReturnFirstTrueEvaluation: false then true
                // makes the node ready at the second result, with value true; three falses make it
                // ready only at the third, with value false.
                if (IsReadyForEvaluation())
                {
                    SendEvaluation(GetEvaluationValue());
                }
            }
        }

        private void ResetEvaluationsTally()
        {
            _numTrueEvaluations = 0;
            _numFalseEvaluations = 0;
        }

        private void TallyEvaluations(bool evaluation)
        {
            if (evaluation)
            {
                _numTrueEvaluations++;
            }
            else
            {
                _numFalseEvaluations++;
            }
        }

        private bool AllChildNodesEvaluated()
        {
            // Counts results, not which child sent them, so a child that reports twice is counted
            // twice.
            return _numTrueEvaluations + _numFalseEvaluations == _childNodes.Count;
        }

        private bool IsReadyForEvaluation()
        {
            bool isReady = false;
            switch (NodeEvaluationType)
            {
                case(EvaluationType.ReturnFirstEvaluation):
                    isReady = true;
                    break;
                case(EvaluationType.ReturnFirstTrueEvaluation):
                    isReady = _numTrueEvaluations > 0 || AllChildNodesEvaluated();
                    break;
                case(EvaluationType.AndAllEvaluations):
                case(EvaluationType.ReturnAnyTrueEvalutaion):
                    isReady = AllChildNodesEvaluated();
                    break;
            }
            return isReady;
        }

        private bool GetEvaluationValue()
        {
            var evaluation = false;
            switch (NodeEvaluationType)
            {
                // ReturnFirstEvaluation also uses the any-true rule; at that point only one result
                // is tallied, so the value equals that first result.
                case (EvaluationType.ReturnFirstEvaluation):
                case (EvaluationType.ReturnFirstTrueEvaluation):
                case (EvaluationType.ReturnAnyTrueEvalutaion):
                    evaluation = AreAnyTrue();
                    break;
                case (EvaluationType.AndAllEvaluations):
                    // Three children reporting true, true and false give 2 of 3, so the value is
                    // false.
                    evaluation = AreAllTrue();
                    break;
            }
            return evaluation;
        }

        private bool AreAllTrue()
        {
            return _numTrueEvaluations == _childNodes.Count;
        }

        private bool AreAnyTrue()
        {
            return _numTrueEvaluations > 0;
        }

        private void SendEvaluation(bool evaluationValue)
        {
            // Deactivating before raising the event stops further child results from being
            // tallied, and clears the tallies before listeners run, since they may activate this
            // node again.
            Deactivate();
            if (Evaluated != null)
            {
                Evaluated(this, new EvaluatedEventArgs() { Evaluation = evaluationValue });
            }
        }
    }
}
