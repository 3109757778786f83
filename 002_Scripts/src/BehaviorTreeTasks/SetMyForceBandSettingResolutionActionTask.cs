/*
 * Action that assigns _endResolution to the EndResolution of a blackboard-bound setting module and
 * ends successfully.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using MyForceBand;

namespace BehaviorTreeTasks
{

    [ParadoxNotion.Design.Category("Sytavan Tasks")]
    public class SetMyForceBandSettingResolutionActionTask : ActionTask
    {

        [RequiredField]
        public BBParameter<MyForceBandSettingModuleBehaviour> _settingModule;

        public MyForceBandEndResolution _endResolution;

        protected override void OnExecute()
        {

            // The setting module must be bound; its value is used without a null check.
            _settingModule.value.EndResolution = _endResolution;
            EndAction(true);

            base.OnExecute();
        }
    }
}
