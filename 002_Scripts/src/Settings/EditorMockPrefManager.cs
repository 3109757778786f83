/*
 * Persists whether to mock in the editor as a boolean in player prefs, defaulting to false when
 * unsaved. The adapter is created on first access.
 */
namespace Settings
{
    public class EditorMockPrefManager : IEditorMockPrefManager
    {
        private const string _kKey = "ShouldMockInEditor";
        private const bool _defaultValue = false;
        
        private IPlayerPrefsAdapter _prefsAdapter;
        
        private IPlayerPrefsAdapter PrefsAdapter
        {
            get
            {
                if (_prefsAdapter == null)
                {
                    _prefsAdapter = new PlayerPrefsAdapter();
                }

                return _prefsAdapter;
            }
        }
        
        public bool ShouldMockInEditor
        {
            get
            {
                // Read from storage each time, so a value written by another instance is seen at
                // once.
                return PrefsAdapter.GetBool(_kKey, _defaultValue);
            }
            set
            {
                PrefsAdapter.SetBool(_kKey, value);
            }
        }        
    }
}
