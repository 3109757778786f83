using UnityEngine;

/// <summary>
/// An empty MonoBehaviour that adds no behaviour beyond being attachable to objects.
/// </summary>
public class WindowsRenderPluginController : MonoBehaviour {

}
