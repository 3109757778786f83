/*
 * Holds the settings for an iOS rating prompt: prompt and button texts, app id, minimum launch
 * count and hours between prompts. RateMeDialogShowerBehaviour fills them in.
 */
using UnityEngine;

namespace Scripts.RateMeDialog
{
    public class IosRateMeDialogShowable : IShowable
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string AppId { get; set; }

        public string YesButtonString { get; set; }

        public string NoButtonString { get; set; }

        public string RemindButtonString { get; set; }
        
        public int MinimumLaunchCount { get; set; }

        public float HoursBetweenPrompts { get; set; }
        
        public void Show()
        {

        }
    }
}
