/*
 * Event data carrying the card definition that was found, set once in the constructor.
 */
using System;
using StaticData;

namespace ForceAwareness
{
    public class FoundCardEventArgs : EventArgs
    {
        public FoundCardEventArgs(ForceAwarenessCardDefinition card)
        {
            Card = card;
        }

        public ForceAwarenessCardDefinition Card { get; private set; }
    }
}
