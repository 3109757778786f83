/*
 * Keeps its GameObject alive across scene loads from Awake onward.
 */
using UnityEngine;

namespace Assets.Scripts.AppFlow.Behaviours
{
	class DontDestroyOnLoadBehaviour : MonoBehaviour
	{
		void Awake () 
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
