/*
 * Behaviour-tree action that logs a tutorial step, records it in TutorialProgressStorage and
 * always succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Settings;
using UnityEngine;

namespace BehaviorTreeTasks
{
    [Category("Sytavan Tasks/Settings")]
    public class CompleteTutorialStepTask : ActionTask
    {
        [RequiredField]
        public TutorialProgressMask _tutorialStep;

        /// <summary>
        /// Defaults to true; clearing it writes false for the step instead of marking it complete.
        /// </summary>
        public bool _markAsCompleted = true;

        private TutorialProgressStorage _tutorialProgress = new TutorialProgressStorage();

        protected override void OnExecute()
        {
            base.OnExecute();

            Debug.Log("Finished tutorial " + _tutorialStep);
            _tutorialProgress.Set(_tutorialStep, _markAsCompleted);
            EndAction(true);
        }
    }
}
