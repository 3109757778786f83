/*
 * Fires the assigned manual start condition once, from Unity's Start, which runs after the scene's
 * Awake calls.
 */
using UnityEngine;

namespace ModulePresentationV2
{
    public class StartManualConditionOnStartBehaviour : MonoBehaviour
    {
        [SerializeField] private StartManuallyConditionBehaviour _startManuallyCondition;

        private void Start()
        {
            _startManuallyCondition.StartCondition();
        }
    }
}
