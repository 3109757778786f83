using UnityEngine;
using BrainBit.TinyPNG;

/// <summary>
/// This script is meant to be added to a gameObject. 
/// The script will then use a new thread that you could call from your other scripts
/// </summary>
public class ScriptingExample : MonoBehaviour
{
    public string ApiKey;

    private string _path;
    private TinyPngThread _thread;
    private Texture2D _texture;
    private MeshRenderer _renderer;

    public void Awake()
    {
        _path = Application.dataPath + "/unitytinypng/Example/Img/BrainBitStudios.png";

        // Without a MeshRenderer the renderer stays null, and Update then never applies the
        // texture.
        if (gameObject.GetComponent<MeshRenderer>()) {
             _renderer = gameObject.GetComponent<MeshRenderer> ();
        }

        // The thread component lives on a separate child GameObject parented to this one.
        GameObject go = new GameObject ("New Thread");
        _thread = go.AddComponent<TinyPngThread>();
        go.transform.parent = this.transform;
    }

    public void Update()
    {
        // Reapplied every frame once both a result texture and a renderer exist.
        if (_texture != null && _renderer != null)
        {
             _renderer.material.mainTexture = _texture;
        }
    }

    /// <summary>
    /// Debug Visual elements that triggers if a GUI OnButton is pressed and the apikey exists
    /// </summary>
    public void OnGUI()
    {
        if (GUILayout.Button("Start") && !string.IsNullOrEmpty(ApiKey))
        {
            _thread.ProcessData += _processTexture;
            _thread.Finish += _cleanUp;
            _thread.Name = "Example Thread";
            _thread.Logging = true;

            _thread.Compress (ApiKey, _path);
        }
    }

    /// <summary>
    /// _processTexture is the callback that we will use to update our assets
    /// </summary>
    /// <param name="thread">TinyPngThread that has to be passed</param>
    private void _processTexture(TinyPngThread thread)
    {
        // An empty result leaves any earlier texture in place.
        if (thread.ResultBytes.Length > 0)
        {
            // LoadImage replaces the 40x40 size with the decoded image's own dimensions.
            _texture = new Texture2D(40, 40);
            _texture.LoadImage(thread.ResultBytes);
        }
    }
        
    /// <summary>
    /// _cleanUp is basically the clean up callback that we will use to destroy our thread
    /// </summary>
    /// <param name="thread">TinyPngThread that has to be passed</param>
    private void _cleanUp(TinyPngThread thread)
    {
        // Destroys only the thread component; its child GameObject remains in the hierarchy.
        UnityEngine.Object.Destroy (_thread);
    }
}
