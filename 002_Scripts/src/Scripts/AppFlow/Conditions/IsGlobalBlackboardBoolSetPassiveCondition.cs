/*
 * Passive condition that searches all NodeCanvas global blackboards for a named bool variable each
 * time IsMet is read and returns that variable's value.
 */
using ConditionsV2;
using NodeCanvas.Framework;
using UnityEngine;

namespace Scripts.AppFlow.Conditions
{
    internal class IsGlobalBlackboardBoolSetPassiveCondition : AbstractCondition
    {
        private string _booleanName;

        public IsGlobalBlackboardBoolSetPassiveCondition(string booleanName)
        {
            _booleanName = booleanName;
        }

        public override bool IsMet
        {
            get
            {
                bool booleanIsSet = false;
                var globalBlackBoards = GlobalBlackboard.allGlobals;
                // The first blackboard that has a bool variable with this name decides the result,
                // and later ones are not checked. If no blackboard has it, the result is false.
                foreach(var globalBlackBoard in globalBlackBoards)
                {
                    var variable = globalBlackBoard.GetVariable(_booleanName, typeof(bool));
                    if (variable != null)
                    {
                        booleanIsSet = (bool)variable.value;
                        break;
                    }
                }

                return booleanIsSet;
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
