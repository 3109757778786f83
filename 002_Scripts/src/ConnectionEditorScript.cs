using UnityEngine;

/// <summary>
/// Both callbacks are empty, so attaching this component adds no behaviour.
/// </summary>
public class ConnectionEditorScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
