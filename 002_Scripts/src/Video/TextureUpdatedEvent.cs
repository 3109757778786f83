/*
 * Event data carrying the Texture2D of the newest video frame, which is set once at construction.
 */
using System;

using UnityEngine;

namespace Video {
    public class TextureUpdatedEvent: EventArgs {
        public TextureUpdatedEvent (Texture2D texture) {
            Texture = texture;
        }

        public Texture2D Texture { get; private set; }
    }
}
