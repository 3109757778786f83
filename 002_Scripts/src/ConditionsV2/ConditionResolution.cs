/*
 * Explicitly numbered resolution codes. IActiveCondition stores its resolution as a plain int
 * ResolutionCode, so these values can be cast to and from it.
 */
namespace ConditionsV2
{
    public enum ConditionResolution
    {
        None = 0,
        HelpClicked = 1,
        EndHelpClicked = 2,
        AnimationEnded = 3,
        TimerExpired = 4,
        Clicked = 5,
        ClickedOption1 = 6,
        ClickedOption2 = 7,
        FirmwareUpdated = 8,
        BackClicked = 9,
        /// <summary>
        /// Option numbering resumes here after BackClicked, so option 3 is 10 rather than 8, and
        /// option 10 ends at 17.
        /// </summary>
        ClickedOption3 = 10,
        ClickedOption4 = 11,
        ClickedOption5 = 12,
        ClickedOption6 = 13,
        ClickedOption7 = 14,
        ClickedOption8 = 15,
        ClickedOption9 = 16,
        ClickedOption10 = 17
    }
}
