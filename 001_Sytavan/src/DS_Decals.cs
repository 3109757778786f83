/*
 * Subclasses the decal system's Decals so new decal mesh renderers are added as
 * DS_DecalsMeshRenderer components.
 */
using UnityEngine;
using Edelweiss.DecalSystem;

public class DS_Decals : Edelweiss.DecalSystem.Decals
{
	protected override DecalsMeshRenderer AddDecalsMeshRendererComponentToGameObject ( GameObject a_GameObject )
	{
		var DecalsMeshRenderer = a_GameObject.AddComponent<DS_DecalsMeshRenderer>();
		
		return DecalsMeshRenderer;
	}
}
