/*
 * Three states for a collectible action: inactive, collectible and collected.
 */
namespace Assets.Scripts.NodeCanvasTests
{
    public enum CollectibleActionState
    {
        Inactive,
        Collectible,
        Collected
    }
}
