/*
 * Pops one action from the Android back stack singleton whenever any listed condition reports Met;
 * Awake subscribes to each condition, and OnDestroy unsubscribes from those still alive.
 */
using Attributes;
using ConditionsV2;
using UnityEngine;

namespace UI
{
	public class PopReporterFromBackStackOnConditionBehaviour : MonoBehaviour
	{
		[SerializeField]
		[Require]
		private AbstractActiveConditionBehaviour[] _conditions;

		private void Awake()
		{
			for (int i = 0; i < _conditions.Length; ++i)
			{
				_conditions[i].Met += Condition_Met;
			}
		}

		private void Condition_Met(object sender, ConditionMetEventArgs e)
		{
			SingletonBehaviour<AndroidBackStackBehaviour>.Instance.PopAction();
		}

		private void OnDestroy()
		{
			for (int i = 0; i < _conditions.Length; ++i)
			{
				if (_conditions[i] != null)
				{
					_conditions[i].Met -= Condition_Met;
				}
			}
		}
	}
}
