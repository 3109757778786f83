/*
 * Declares empty subclasses of the decal system's projector and projector-group components, in
 * plain and skinned forms.
 */
using UnityEngine;
using Edelweiss.DecalSystem;

public class DS_DecalProjector : DecalProjectorComponent {}
public class DS_SkinnedDecalProjector : SkinnedDecalProjectorComponent {}

public class DS_DecalProjectorGroup : DecalProjectorGroup {}
public class DS_SkinnedDecalProjectorGroup : SkinnedDecalProjectorGroup {}
