// Stand-in for the EnhancedScroller plug-in's cell view, the base of a scroller's cells. The repo's
// delegates name it; no app code calls a member.
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerCellView : MonoBehaviour
    {
    }
}
