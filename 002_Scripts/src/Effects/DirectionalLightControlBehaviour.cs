/*
 * Turns off a light on request by setting its intensity to zero.
 */
using UnityEngine;

namespace Effects
{
	public class DirectionalLightControlBehaviour : MonoBehaviour
	{
	    [SerializeField]
	    private Light _light;

	    public void TurnOffLight()
	    {
	        _light.intensity = 0;
	    }
	}
}
