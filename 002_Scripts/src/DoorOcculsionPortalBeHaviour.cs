/*
 * Opens or closes the serialized OcclusionPortal, so occlusion culling either sees through it or
 * is blocked by it.
 */
using UnityEngine;

public class DoorOcculsionPortalBeHaviour : MonoBehaviour 
{
    [SerializeField]
    private OcclusionPortal _occlusionPortal;

    public void OpenPortal()
    {
        _occlusionPortal.open = true;
    }

    public void ClosePortal()
    {
        _occlusionPortal.open = false;
    }
}
