using UnityEngine;

public class FirstPush : MonoBehaviour {

    /// <summary>
    /// Cleared after the first push, so the impulse is applied at most once per component.
    /// </summary>
    bool first = true;

    int thrust = 70;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Impulse of 70 along the forward axis, on the first frame "up" is held.
        if (Input.GetKey("up" ) && first)
        {
            GetComponent<Rigidbody>().AddForce(transform.forward * thrust, ForceMode.Impulse);
            first = false;
        }
	}
}
