/*
 * On each Down Arrow press, moves this object to a random point 1.5 units from the target and
 * faces it, then tilts it -90 degrees about its local X axis. It also sets the projector's UV
 * rectangle index to 1 and passes a newly created DecalsMesh to the decals manager.
 */
using Edelweiss.DecalSystem;
using UnityEngine;

namespace Scripts.ForceAwarenessInventory
{
    public class PositionDecalOnStartBehaviour : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.Transform _target;

        public DS_DecalProjector _projector;
        public DS_Decals _decalsManager;
        [SerializeField]
        private DS_DecalsMeshRenderer _mesh;
        private DecalsMesh m_DecalsMesh;
        private DecalsMeshCutter m_DecalsMeshCutter;

        int uvindex = 1;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                MoveDecal();
            }
        }

        private void MoveDecal()
        {
            m_DecalsMesh = new DecalsMesh(_decalsManager);

            _projector.uv1RectangleIndex = uvindex;

            var position = Random.onUnitSphere * 1.5f;

            transform.position = _target.position + position;

            transform.LookAt(_target.position);
            transform.Rotate(new Vector3(-90f, 0f, 0f), Space.Self);

            _decalsManager.UpdateDecalsMeshes(m_DecalsMesh);
        }
    }
}
