/*
 * Sets the root transform's local scale to a fixed vector, (1, 1, 1) by default, whenever any
 * listed condition reports Met; Awake subscribes to each condition, and OnDestroy unsubscribes
 * from those still alive.
 */
using Attributes;
using ConditionsV2;
using UnityEngine;

namespace UI
{
	public class SetRootScaleOnConditionBehaviour : MonoBehaviour
	{
		[SerializeField]
		private AbstractActiveConditionBehaviour[] _conditions;

		[SerializeField]
		[Require]
		private Transform _root;

		[SerializeField]
		private Vector3 _scaleToSet = new Vector3(1,1,1);

		private void Awake()
		{
			for (int i = 0; i < _conditions.Length; ++i)
			{
				_conditions[i].Met += ConditionOnMet;
			}
		}

		private void ConditionOnMet(object sender, ConditionMetEventArgs conditionMetEventArgs)
		{
			_root.localScale = _scaleToSet;
		}

		private void OnDestroy()
		{
			for (int i = 0; i < _conditions.Length; ++i)
			{
				if (_conditions[i] != null)
				{
					_conditions[i].Met -= ConditionOnMet;
				}
			}
		}
	}
}
