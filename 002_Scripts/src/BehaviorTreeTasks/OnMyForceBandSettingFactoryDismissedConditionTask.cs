/*
 * Reports whether the band settings factory last ended with the expected resolution, and exposes a
 * match for one check only. OnEnable subscribes to FactoryEnded, and each end event overwrites the
 * flag with the result of the comparison. OnCheck applies the same one-shot reset as the other
 * latched conditions.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using MyForceBand;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Conditions")]
    public class OnMyForceBandSettingFactoryDismissedConditionTask : ConditionTask
    {
        [RequiredField]
        public BBParameter<MyForceBandSettingModuleFactory> _settingsFactory;

        public MyForceBandEndResolution _expectedResolution;

        bool _returnValue = false;
        bool _trueOnce = false;

        protected override void OnEnable()
        {
            _settingsFactory.value.FactoryEnded += SettingsFactory_FactoryEnded;

            base.OnEnable();
        }

        void SettingsFactory_FactoryEnded(object sender, ForceBandSettingFactoryEndedEventArgs e)
        {
            // A non-matching end sets the flag false, which clears any earlier match that has not
            // been checked yet.
            _returnValue = _expectedResolution == e.EndResolution;
        }

        protected override bool OnCheck()
        {
            ResetReturnValue();
            return _returnValue;
        }

        void ResetReturnValue()
        {
            if (_trueOnce)
            {
                _returnValue = false;
            }

            _trueOnce = _returnValue;
        }
    }
}
