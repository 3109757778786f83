/*
 * A condition that mirrors the ShouldMockInEditor flag of an injected mock preference manager and
 * reads the flag afresh on every IsMet query.
 */
using ConditionsV2;
using Settings;
using UnityEngine;

namespace Utilities
{
    public class ShouldAllowMockingInEditorPassiveCondition : AbstractCondition
    {
        IEditorMockPrefManager _mockPrefManager;

        public ShouldAllowMockingInEditorPassiveCondition(
            IEditorMockPrefManager mockPrefManager)
        {
            _mockPrefManager = mockPrefManager;
        }

        public override bool IsMet
        {
            get
            {
                // The current flag is logged on every query, so frequent polling writes one log
                // line per read.
                Debug.Log("ShouldAllowMockingInEditorPassiveCondition" + 
                    " + should mock in editor: " + 
                    _mockPrefManager.ShouldMockInEditor);
                return _mockPrefManager.ShouldMockInEditor;
            }
        }

        protected override void CleanupConditions()
        {
        }
    }
}
