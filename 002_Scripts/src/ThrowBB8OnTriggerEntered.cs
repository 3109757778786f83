/*
 * When something enters this trigger, launches its Rigidbody away from this object and upward. It
 * also disables the VelocityDriverBehaviour found on a global blackboard for _stunTime seconds,
 * then re-enables it.
 */
using System.Collections;
using NodeCanvas.Framework;
using Scripts.Drive;
using UnityEngine;

public class ThrowBB8OnTriggerEntered : MonoBehaviour
{
	[SerializeField]
	private float _throwSpeed;
	[SerializeField]
	private float _throwHeight;
	[SerializeField]
	private float _stunTime;

	private VelocityDriverBehaviour _velocityDriver;

	void Awake()
	{
		// Takes the first VelocityDriverBehaviour variable found across all global blackboards. If
		// there is none, the trigger does nothing.
		foreach (GlobalBlackboard graph in GlobalBlackboard.allGlobals)
		{
			string[] keys = graph.GetVariableNames(typeof(VelocityDriverBehaviour));
            if (keys.Length > 0)
            {
                _velocityDriver = graph.GetVariable(keys[0], null).value as VelocityDriverBehaviour;
                break;
			}
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (_velocityDriver != null)
        {
            var rigidBody = other.GetComponent<Rigidbody>();
            if (rigidBody != null)
            {
                // The horizontal part scales with distance from this object's centre. For example,
                // an offset of (2,0,0) with _throwSpeed 3 and _throwHeight 4 gives a velocity of
                // (6,4,0).
                rigidBody.velocity = (other.transform.position - transform.position) * _throwSpeed +
                                     Vector3.up * _throwHeight;
            }
            // The driver is disabled even if the entering collider has no Rigidbody. Each entry
            // starts its own coroutine, and the first one to finish re-enables the driver.
            _velocityDriver.enabled = false;
            StartCoroutine(CR_EnableVelocityDriver());
        }
    }

    IEnumerator CR_EnableVelocityDriver()
	{
        yield return new WaitForSeconds(_stunTime);
        _velocityDriver.enabled = true;
	}
}
