// Stand-in for the EnhancedScroller plug-in's scroller component. The repo holds only its
// delegates and IEnhancedScrollerDelegate (which name this type); no app code calls a member.
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScroller : MonoBehaviour
    {
    }
}
