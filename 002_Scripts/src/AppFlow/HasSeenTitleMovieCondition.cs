/*
 * Passive condition that is met when the settings storage reports the title movie as already seen,
 * read on each query.
 */
using ConditionsV2;
using Settings;
using UnityEngine;

namespace AppFlow
{
    public class HasSeenTitleMovieCondition : AbstractCondition
    {
        private HasSeenTitleMovieSettingsStorageBehaviour _hasSeenTitleMovieSetting;

        public HasSeenTitleMovieCondition(HasSeenTitleMovieSettingsStorageBehaviour hasSeenTitleMovieSetting)
        {
            _hasSeenTitleMovieSetting = hasSeenTitleMovieSetting;
        }

        public override bool IsMet
        {
            get
            {
                // The storage reference is not null-checked here, so it must be assigned.
                return _hasSeenTitleMovieSetting.HasSeenTitleMovie;
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
