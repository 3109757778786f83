/*
 * Singleton that exposes the scene's pathing camera, game camera, environmental effects player and
 * gameplay camera animator, all assigned in the inspector, so behavior-tree tasks can reach them
 * through SingletonBehaviour<CameraProviderBehaviour>.Instance.
 */
using UnityEngine;
using Utilities;

namespace Cameras
{
    class CameraProviderBehaviour : SingletonBehaviour<CameraProviderBehaviour>
    {

        [SerializeField]
        private PathCameraBehaviour _pathingCamera;

        [SerializeField]
        private Camera _gameCamera;

        [SerializeField]
        private CameraEffectsPlayerBehaviour _environmentalEffectsPlayer;

        [SerializeField]
        private Animator _gameplayCameraSystemAnimator;


        /// <summary>
        /// Read-only accessors over the serialized fields; a slot left unassigned in the inspector
        /// returns null.
        /// </summary>
        public PathCameraBehaviour PathingCamera
        {
            get
            {
                return _pathingCamera;
            }
        }

        public Camera GameCamera
        {
            get
            {
                return _gameCamera;
            }
        }

        public CameraEffectsPlayerBehaviour EnvironmentalEffectsPlayer
        {
            get
            {
                return _environmentalEffectsPlayer;
            }
        }

        public Animator GameplayCameraSystemAnimator
        {
            get
            {
                return _gameplayCameraSystemAnimator;
            }
        }
    }
}
