/*
 * Picks a drag value from the brake state on every read: BreakingDrag, default 10, while braking,
 * and NormalDrag, default 0.5, otherwise. Both can only be set from outside, not read.
 */
using UnityEngine;
using Utilities;

namespace Scripts.Drive
{
    public class DragProvider
    {
        private IBreakProvider _breakProvider;

        public DragProvider(IBreakProvider breakProvider)
        {
            _breakProvider = breakProvider;
            NormalDrag = 0.5f;
            BreakingDrag = 10f;
        }

        public float NormalDrag { private get; set; }

        public float BreakingDrag { private get; set; }

        public float Drag
        {
            get { return _breakProvider.IsBreaking ? BreakingDrag : NormalDrag; }
            private set { }
        }
    }
}
