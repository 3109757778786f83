/*
 * Sets one texture as the main texture of every listed renderer's own material instance.
 */
using UnityEngine;

public class MeshMaterialMainTextureSetterBehaviour : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer[] _meshes;

    public void SetTexture(Texture texture)
    {
        foreach (var mesh in _meshes)
        {
            mesh.material.mainTexture = texture;
        }
    }
}
