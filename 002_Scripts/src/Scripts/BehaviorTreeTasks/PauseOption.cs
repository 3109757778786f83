/*
 * A two-value serializable enum; Pauses is 0 and so is the default.
 */
using System;

namespace Scripts.BehaviorTreeTasks
{
    [Serializable]
    public enum PauseOption
    {
        Pauses,
        Resumes
    }
}
