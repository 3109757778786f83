// Stand-in for the Edelweiss decal system plug-in: the component types the game's DS_ decal classes
// derive from, and the decal meshes, projectors and cutter the game drives. Decals are rendering,
// which the stand-in does not do: a decals mesh keeps its projectors and the meshes added to it, and
// updating the decals makes their renderer component through the factory methods that DS_Decals and
// DS_SkinnedDecals override.
using System.Collections.Generic;
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public class Decals : MonoBehaviour
    {
        private Material _currentMaterial;
        private DecalsMeshRenderer _meshRenderer;

        public Transform CachedTransform
        {
            get { return transform; }
        }

        /// <summary>The material the decals are drawn with, made on first use.</summary>
        public Material CurrentMaterial
        {
            get { return _currentMaterial ?? (_currentMaterial = new Material(Shader.Find("Decal"))); }
        }

        public void UpdateDecalsMeshes(DecalsMesh decalsMesh)
        {
            if (_meshRenderer == null)
            {
                var child = new GameObject("Decals Mesh Renderer");
                child.transform.SetParent(transform, false);
                _meshRenderer = AddDecalsMeshRendererComponentToGameObject(child);
            }
        }

        public void UpdateVertexColors(DecalsMesh decalsMesh)
        {
        }

        protected virtual DecalsMeshRenderer AddDecalsMeshRendererComponentToGameObject(GameObject a_GameObject)
        {
            return a_GameObject.AddComponent<DecalsMeshRenderer>();
        }
    }

    public class SkinnedDecals : MonoBehaviour
    {
        protected virtual SkinnedDecalsMeshRenderer AddSkinnedDecalsMeshRendererComponentToGameObject(GameObject a_GameObject)
        {
            return a_GameObject.AddComponent<SkinnedDecalsMeshRenderer>();
        }
    }

    public class DecalsMeshRenderer : MonoBehaviour
    {
    }

    public class SkinnedDecalsMeshRenderer : MonoBehaviour
    {
    }

    public class DecalProjectorComponent : MonoBehaviour
    {
        public int uv1RectangleIndex;
    }

    public class SkinnedDecalProjectorComponent : MonoBehaviour
    {
    }

    public class DecalProjectorGroup : MonoBehaviour
    {
    }

    public class SkinnedDecalProjectorGroup : MonoBehaviour
    {
    }

    /// <summary>A projector placed in the world, as the game builds one for a hit.</summary>
    public class DecalProjector
    {
        public DecalProjector(Vector3 a_Position, Quaternion a_Rotation, Vector3 a_Scale, float a_CullingAngle, float a_MeshOffset, int a_UV1RectangleIndex, int a_UV2RectangleIndex)
        {
            Position = a_Position;
            Rotation = a_Rotation;
            Scale = a_Scale;
            CullingAngle = a_CullingAngle;
            MeshOffset = a_MeshOffset;
        }

        public Vector3 Position { get; private set; }

        public Quaternion Rotation { get; private set; }

        public Vector3 Scale { get; private set; }

        public float CullingAngle { get; private set; }

        public float MeshOffset { get; private set; }
    }

    /// <summary>The projectors of a decals object and the meshes they are projected on.</summary>
    public class DecalsMesh
    {
        internal readonly List<DecalProjector> Projectors = new List<DecalProjector>();
        internal readonly List<Mesh> Meshes = new List<Mesh>();

        public DecalsMesh(Decals a_Decals)
        {
        }

        public bool PreserveVertexColorArrays { get; set; }

        public void AddProjector(DecalProjector a_Projector)
        {
            Projectors.Add(a_Projector);
        }

        public void Add(Mesh a_Mesh, Matrix4x4 a_WorldToMeshMatrix, Matrix4x4 a_MeshToWorldMatrix)
        {
            Meshes.Add(a_Mesh);
        }

        public void OffsetActiveProjectorVertices()
        {
        }

        public void ClearAll()
        {
            Projectors.Clear();
            Meshes.Clear();
        }
    }

    public class DecalsMeshCutter
    {
        public void CutDecalsPlanes(DecalsMesh a_DecalsMesh)
        {
        }
    }

    public static class ProjectorRotationUtility
    {
        /// <summary>The rotation of a projector that looks along the forward direction.</summary>
        public static Quaternion ProjectorRotation(Vector3 a_Forward, Vector3 a_Upwards)
        {
            return Quaternion.LookRotation(a_Forward, a_Upwards);
        }
    }
}
