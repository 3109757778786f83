/*
 * Declares a class with only an empty parameterless constructor, holding no state and no
 * behaviour.
 */
using Connection;
using ConditionsV2;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;
using Utilities;

namespace AssemblyCSharp
{
	public class ConditionalForceBandConnectorBehaviour
	{
		public ConditionalForceBandConnectorBehaviour()
		{
		}
	}
}
