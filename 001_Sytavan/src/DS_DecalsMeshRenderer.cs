/*
 * Declares empty subclasses of the decal system's plain and skinned mesh renderers.
 */
using UnityEngine;
using Edelweiss.DecalSystem;

public class DS_DecalsMeshRenderer : DecalsMeshRenderer {}
public class DS_SkinnedDecalsMeshRenderer : SkinnedDecalsMeshRenderer {}
