/*
 * Subclasses SkinnedDecals so its renderer factory adds a DS_SkinnedDecalsMeshRenderer component
 * to the given object and returns it.
 */
using UnityEngine;
using Edelweiss.DecalSystem;

public class DS_SkinnedDecals : SkinnedDecals
{
	protected override SkinnedDecalsMeshRenderer AddSkinnedDecalsMeshRendererComponentToGameObject ( GameObject a_GameObject )
	{
		var skinnedDecalsMeshRenderer = a_GameObject.AddComponent<DS_SkinnedDecalsMeshRenderer>();
		
		return skinnedDecalsMeshRenderer;
	}
}
