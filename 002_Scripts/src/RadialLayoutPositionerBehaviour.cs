/*
 * Component that also runs in edit mode and holds a serialized radius; its Awake and Start only
 * test whether the application is playing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RadialLayoutPositionerBehaviour : MonoBehaviour
{
	[SerializeField]
	private float _radius;

	private void Awake()
	{
		if (Application.isPlaying)
		{
			;
		}
	}

	private void Start()
	{
		if (Application.isPlaying)
		{
			;
		}
	}
}
