/*
 * Records one inspector-chosen FTUE step as completed or not in FTUEProgressStorage whenever
 * SetFTUEStep is called, for example by SetFTUEStepOnStartBehaviour.
 */
using UnityEngine;

namespace Settings
{
    public class SetFTUEProgressBehaviour : MonoBehaviour
    {
        [SerializeField] public FTUEProgressMask _ftueStep;

        private FTUEProgressStorage _ftueProgressStorage = new FTUEProgressStorage();

        public void SetFTUEStep(bool isCompleted)
        {
            _ftueProgressStorage.Set(_ftueStep, isCompleted);
        }
    }
}
