/*
 * Wraps enum-mask storage for first-run progress steps under a fixed prefs key with a default of
 * 0, so every step starts unset. Each call forwards to the inner storage, which is created on
 * first use. Separate instances share state because they read and write the same key.
 */
namespace Settings
{
    public class FTUEProgressStorage : IEnumMaskStorage<FTUEProgressMask>
    {
        private const string FTUE_PROGRESS_STORAGE_KEY = "FTUEUnlockStatus";
        private EnumMaskStorage<FTUEProgressMask> _progress;
        private IEnumMaskStorage<FTUEProgressMask> Progress
        {
            get
            {
                if (_progress == null)
                {
                    _progress = new EnumMaskStorage<FTUEProgressMask>(FTUE_PROGRESS_STORAGE_KEY, 0);
                }

                return _progress;
            }
        }

        public int IntValue
        {
            get
            {
                return Progress.IntValue;
            }
        }

        public bool IsSet(FTUEProgressMask menuItem)
        {
            return Progress.IsSet(menuItem);
        }

        public void Set(FTUEProgressMask menuItem, bool isSet)
        {
            Progress.Set(menuItem, isSet);
        }

        public void ResetToDefault()
        {
            Progress.ResetToDefault();
        }

        public void SetAll()
        {
            Progress.SetAll();
        }
    }
}
