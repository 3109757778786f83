// Stand-in for the engine's Camera: view settings kept as state, Camera.main found among the loaded
// cameras, and screen points turned into rays through a pinhole projection of Screen's size.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>The engine's default near plane distance; rays start on it.</summary>
        private const float NearClipPlane = 0.3f;

        private float _aspect = -1f;

        /// <summary>The vertical view angle in degrees (scene data; the engine's default is 60).</summary>
        public float fieldOfView { get; set; } = 60f;

        public int cullingMask { get; set; } = -1;

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        /// <summary>Width over height: the screen's until set.</summary>
        public float aspect
        {
            get
            {
                if (_aspect > 0f)
                {
                    return _aspect;
                }

                return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            }
            set { _aspect = value; }
        }

        /// <summary>
        /// The first enabled camera on an active object tagged "MainCamera"; when none is tagged,
        /// the first enabled camera.
        /// </summary>
        public static Camera main
        {
            get
            {
                var cameras = EngineHost.GameObjects.ToArray()
                    .Where(g => g != null && g.activeInHierarchy)
                    .SelectMany(g => g.GetComponents<Camera>())
                    .Where(c => c.enabled)
                    .ToList();
                return cameras.FirstOrDefault(c => c.gameObject.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
            }
        }

        /// <summary>
        /// A ray from the near plane through the pixel (x right, y up from the bottom-left corner),
        /// for a perspective camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            var width = Math.Max(1, Screen.width);
            var height = Math.Max(1, Screen.height);
            var ndcX = position.x / width * 2f - 1f;
            var ndcY = position.y / height * 2f - 1f;
            var rotation = transform.rotation;
            var tanHalf = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            var direction = new Vector3(ndcX * tanHalf * aspect, ndcY * tanHalf, 1f);
            return new Ray(transform.position + rotation * (direction * NearClipPlane), rotation * direction);
        }
    }
}
