/*
 * Exposes the editor mock flag as a component over a lazily created EditorMockPrefManager, so
 * reads and writes land in player prefs.
 */
using UnityEngine;

namespace Settings
{
    public class EditorMockPrefManagerBehaviour : MonoBehaviour, IEditorMockPrefManager
    {
        [SerializeField]
        private bool _shouldMockInEditor;
        
        private IEditorMockPrefManager _mockPrefManager;
        
        public bool ShouldMockInEditor 
        {   
            get
            {
                return MockPrefManager.ShouldMockInEditor;
            }
            set
            {
                MockPrefManager.ShouldMockInEditor = value;
            }
        }        
        
        private IEditorMockPrefManager MockPrefManager
        {
            get
            {
                if (_mockPrefManager == null)
                {
                    _mockPrefManager = new EditorMockPrefManager();
                }

                return _mockPrefManager;
            }
        }        
        
        /// <summary>
        /// Writes the inspector value into prefs on every wake-up, replacing whatever was saved
        /// before. The inspector setting therefore wins over earlier runtime changes.
        /// </summary>
        private void Awake()
        {
            ShouldMockInEditor = _shouldMockInEditor;
        }
    }
}
