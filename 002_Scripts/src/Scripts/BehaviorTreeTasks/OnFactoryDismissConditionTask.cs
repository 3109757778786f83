/*
 * Fires only when a module factory ends with the expected resolution. It subscribes once in
 * OnInit, and the handler reports true through YieldReturn. OnCheck itself always returns false,
 * so an ordinary check never makes this condition true.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ModulePresentationV2;
using ConditionsV2;
using Assets.Scripts.BehaviorTreeTasks;

namespace Scripts.BehaviorTreeTasks
{
    [Category("Sytavan Conditions")]
    public class OnFactoryDismissConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<AbstractModuleFactoryBehaviour> _factory;

        public ConditionResolution _expectedResolution;

        bool _returnValue = false;

        protected override string OnInit()
        {
            _factory.value.Ended += Factory_value_Ended;

            return base.OnInit();
        }

        void Factory_value_Ended(object sender, ModuleFactoryEndedEventArgs e)
        {
			if (e.ResolutionCode == (int)_expectedResolution)
            {
                YieldReturn(true);
            }
        }

        protected override bool OnCheck()
        {
			return false;
        }
    }
}
