/*
 * Builds a HasSeenTitleMovieCondition from the required settings storage reference.
 */
using Attributes;
using ConditionsV2;
using Settings;
using UnityEngine;

namespace AppFlow
{
    public class HasSeenTitleMovieConditionBehaviour : AbstractPassiveConditionBehaviour
    {
        [Require]
        [SerializeField]
        private HasSeenTitleMovieSettingsStorageBehaviour _hasSeenTitleMovieSetting;

        /// <summary>
        /// Each call builds a new condition object.
        /// </summary>
        protected override ICondition GetCondition()
        {
            return new HasSeenTitleMovieCondition(_hasSeenTitleMovieSetting);
        }
    }
}
