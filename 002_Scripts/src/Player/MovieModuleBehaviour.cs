/*
 * Module view that passes a video file name to its required video texture behaviour, which loads
 * the name it holds when it starts.
 */
using ModulePresentationV2;

using UnityEngine;

using Video.Player;

namespace Player {
    public class MovieModuleBehaviour : AbstractModuleBehaviour<MovieModuleBehaviour> {
        [SerializeField]
        [Attributes.RequireAttribute]
        GraphicPlaybackVideoTextureBehaviour _videoPlayer;

        public void SetVideoFileName (string name) {
            _videoPlayer.SetVideoFileName(name);
        }
    }
}
