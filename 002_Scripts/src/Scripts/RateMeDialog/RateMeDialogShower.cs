/*
 * Decides whether to show a rate prompt from the stored launch count. It shows when the count
 * equals the minimum, or when the count is at or past the minimum and is a Fibonacci number. Each
 * instance shows at most once.
 */
using Attributes;
using RateMeDialog;

namespace Scripts.RateMeDialog
{
    public class RateMeDialogShower : IRateMeDialogShower
    {
        private readonly ILaunchCountProvider _launchCount;
        private readonly IShowable _showable;

        /// <summary>
        /// Set after the first show and never cleared, which limits each instance to one show.
        /// </summary>
        private bool _hasShown;

        public RateMeDialogShower(ILaunchCountProvider prefs, IShowable showable)
        {
            _launchCount = prefs;
            _showable = showable;
        }

        public int MinimumLaunches { get; set; }

        public void Evaluate()
        {
            int currentCount = _launchCount.LaunchCount;
            if (ShouldShow(currentCount))
            {
                _showable.Show();
                _hasShown = true;
            }
        }

        private bool ShouldShow(int count)
        {
            return IsCorrectCount(count)
                   && !_hasShown;
        }

        private bool IsCorrectCount(int count)
        {
            bool hasHitMinimumLaunchCount = count == MinimumLaunches;
            bool hasLaunchedMoreThanMinimumLaunchCount = count >= MinimumLaunches;
            bool launchCountIsFibbonacci = IsFibbonacci(count);
            // The && binds tighter than ||. With MinimumLaunches 3, count 3 shows and 4 does not,
            // while 5, 8 and 13 show. Count 2 is Fibonacci but below the minimum, so it does not
            // show.
            return hasHitMinimumLaunchCount || hasLaunchedMoreThanMinimumLaunchCount && launchCountIsFibbonacci;
        }

        /// <summary>
        /// Walks the values 0, 1, 2, 3, 5, 8 until it reaches or passes n. For n 4 it stops at 5
        /// and returns false. A negative n skips the loop and returns false.
        /// </summary>
        public bool IsFibbonacci(int n)
        {
            int a = 0, b = 1, c = 0;
            while (c <= n)
            {
                if (c == n)
                    return true;

                c = a + b;
                a = b;
                b = c;
            }

            return false;
        }
    }
}
