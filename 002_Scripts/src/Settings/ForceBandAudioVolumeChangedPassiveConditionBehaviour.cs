/*
 * Builds the audio-volume condition around the app-mode adapter singleton, which is looked up each
 * time a condition is created.
 */
using ConditionsV2;
using Connection;
using Connection.Behaviours;
using UnityEngine;

namespace Settings
{
    public class ForceBandAudioVolumeChangedPassiveConditionBehaviour :
        AbstractPassiveConditionBehaviour<ForceBandAudioVolumeChangedPassiveCondition>
    {
        private IAppModeAdapter AppModeAdapter
        {
            get { return SingletonBehaviour<ForceBandAppModeAdapterBehaviour>.Instance; }
        } 
        
        protected override ICondition GetCondition()
        {
            return new ForceBandAudioVolumeChangedPassiveCondition(AppModeAdapter);
        }
    }
}
