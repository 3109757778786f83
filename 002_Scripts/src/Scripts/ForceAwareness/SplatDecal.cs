/*
 * Projects a coloured decal onto a target mesh from a random point in a cone in front of it.
 * InitializeDecal must run first: it instantiates the decals prefab, builds the DecalsMesh and
 * cutter, caches the target position, and hands the decal and colour to the glow modifier. Each
 * Splat then clears the old decal and moves and turns this object. It places one projector near
 * the target's bounds, cuts the target mesh with it and parents the result to the target.
 */
using Edelweiss.DecalSystem;
using UnityEngine;

namespace Scripts.ForceAwareness
{
    public class SplatDecal : MonoBehaviour
    {
        [SerializeField]
        private DecalGlowModifier _glowModifier;

        [SerializeField]
        private bool _splatOnStart;

        [SerializeField]
        private int m_MaximumNumberOfProjectors = 50;

        [SerializeField]
        private float m_DecalProjectorOffset = 0.5f;

        [SerializeField]
        private Vector3 m_DecalProjectorScale = new Vector3(1, 1, 1);

        [SerializeField]
        private float m_CullingAngle = 80.0f;

        [SerializeField]
        private MeshFilter _targetMeshFilter;

        [SerializeField]
        private Collider _targetCollider;

        [SerializeField]
        private float _distanceFromTarget = 2.0f;

        [SerializeField]
        private float _minConeAngle = 45.0f;

        [SerializeField]
        private float _maxConeAngle = 60.0f;

        [SerializeField]
        private DS_Decals m_DecalsPrefab;

        [SerializeField]
        private float m_MeshOffset;

        [SerializeField]
        private int m_UVRectangleIndex;

        /// <summary>
        /// These runtime objects stay null until InitializeDecal, so calling Splat or
        /// ClearDecalMesh earlier throws a NullReferenceException.
        /// </summary>
        private DS_Decals m_DecalsInstance;
        private DecalsMesh m_DecalsMesh;
        private DecalsMeshCutter m_DecalsMeshCutter;
        private Matrix4x4 m_WorldToDecalsMatrix;

        /// <summary>
        /// This is captured once in InitializeDecal, so new splats do not follow the target if it
        /// moves afterwards.
        /// </summary>
        private Vector3 _targetPosition;

        void Update()
        {
        }
        
        private void SplatInEditor()
        {
            if(Input.GetKeyDown(KeyCode.DownArrow))
            {
                Debug.Log("Splat");
                Splat();
            }
        }

        public void InitializeDecal(Color rarityColor)
        {
            m_DecalsInstance = Instantiate(m_DecalsPrefab);

            m_DecalsMesh = new DecalsMesh(m_DecalsInstance);

            m_DecalsMeshCutter = new DecalsMeshCutter();

            m_WorldToDecalsMatrix = m_DecalsInstance.CachedTransform.worldToLocalMatrix;

            _targetPosition = _targetCollider.transform.position;

            _glowModifier.SetDecal(m_DecalsInstance);

            _glowModifier.SetMaterialColor(rarityColor);

            if (_splatOnStart)
                Splat();
        }

        public void Splat()
        {
            // Clearing first makes each splat replace the previous decal instead of adding to it.
            ClearDecalMesh();
            MoveToRandomPosition();
            LookAtTarget();

            var nearestPointOnCollider = FindNearestPointOnTargetCollider();
            var vectorToTarget = GetVectorToTarget();

            // This steps back from the bounds point toward this object; with an offset of 0.5, the
            // projector sits half a unit from that point along the line to the target.
            var projectorPosition = nearestPointOnCollider - m_DecalProjectorOffset * vectorToTarget;
            // This uses the forward and up vectors set by LookAtTarget, so the projector faces the
            // target.
            var projectorRotation = ProjectorRotationUtility.ProjectorRotation(transform.forward, transform.up);

            var projector = new DecalProjector(projectorPosition, projectorRotation,
              m_DecalProjectorScale, m_CullingAngle, m_MeshOffset,
              m_UVRectangleIndex, m_UVRectangleIndex);

            m_DecalsMesh.AddProjector(projector);

            var meshToDecalsBoundMatrix = _targetCollider.transform.worldToLocalMatrix;
            var boundsRendererToWorldMatrix = _targetCollider.transform.localToWorldMatrix;

            m_DecalsMesh.Add(_targetMeshFilter.mesh, meshToDecalsBoundMatrix, boundsRendererToWorldMatrix);

            m_DecalsMeshCutter.CutDecalsPlanes(m_DecalsMesh);

            m_DecalsMesh.OffsetActiveProjectorVertices();
            m_DecalsInstance.UpdateDecalsMeshes(m_DecalsMesh);

            // Parenting makes the decals follow the target when it moves.
            m_DecalsInstance.transform.parent = _targetCollider.transform;
        }

        private void ClearDecalMesh()
        {
            m_DecalsMesh.ClearAll();
        }

        private void MoveToRandomPosition()
        {
            // Clamping keeps the cone angle strictly between 0 and 90 degrees, so the point always
            // lies on the target's world -Z side.
            _minConeAngle = Mathf.Clamp(_minConeAngle, 1, 89);
            _maxConeAngle = Mathf.Clamp(_maxConeAngle, 1, 89);

            var angle = Random.Range(_minConeAngle, _maxConeAngle);
            var sign = (int)Mathf.Sign(Random.value - 1f);
            var cosAngle = Mathf.Cos(angle * Mathf.Deg2Rad);

            var randAngle = Random.Range(0, 2 * Mathf.PI);

            // The vector (sin θ cos φ, sin θ sin φ, -cos θ) is a unit vector at angle θ from world
            // -Z. For example, θ = 60° and distance 2 give a z offset of -1 and a sideways offset
            // of about 1.73 at a random bearing φ.
            var x = Mathf.Sqrt(1 - cosAngle * cosAngle) * Mathf.Cos(randAngle);
            var y = Mathf.Sqrt(1 - cosAngle * cosAngle) * Mathf.Sin(randAngle);

            Vector3 direction = new Vector3(x, y, -cosAngle).normalized * _distanceFromTarget;

            transform.position = direction + _targetPosition;
        }

        private void LookAtTarget()
        {
            transform.LookAt(_targetPosition);
        }

        private Vector3 FindNearestPointOnTargetCollider()
        {
            // This uses the collider's axis-aligned bounding box, not its surface, so for non-box
            // shapes the point can lie off the mesh.
            return _targetCollider.ClosestPointOnBounds(transform.position);
        }

        private Vector3 GetVectorToTarget()
        {
            return (_targetPosition - transform.position).normalized;
        }
    }
}
