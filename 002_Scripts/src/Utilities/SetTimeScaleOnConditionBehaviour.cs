/*
 * Sets Time.timeScale to the configured value, 1 by default, each time any listed condition raises
 * Met.
 */
using UnityEngine;

using ConditionsV2;
using Attributes;

namespace Utilities
{
	public class SetTimeScaleOnConditionBehaviour : MonoBehaviour
	{

		[SerializeField] [Require]
		private AbstractActiveConditionBehaviour[] _conditions;

		[SerializeField]
		private float _timeScale = 1f;

		private void Awake()
		{
			for (int i = 0; i < _conditions.Length; i++)
			{
				_conditions[i].Met += Condition_Met;
			}
		}

		void Condition_Met( object sender, ConditionMetEventArgs e )
		{
            Time.timeScale = _timeScale;
		}

		private void OnDestroy()
		{
			for (int i = 0; i < _conditions.Length; i++)
			{
                // Null entries, such as conditions already destroyed during teardown, are skipped
                // when unsubscribing.
                if ( _conditions[i] != null )
                    _conditions[i].Met -= Condition_Met;
			}
		}
	}
}
