/*
 * Plays one AudioSource each time any listed condition reports Met.
 */
using System.Collections.Generic;
using UnityEngine;
using ConditionsV2;

namespace Scripts.Effects
{
    public class PlayAudioOnConditionMetBehaviour : MonoBehaviour
	{
		public AudioSource _audio;
		[SerializeField]
		private List<AbstractActiveConditionBehaviour> _conditions = new List<AbstractActiveConditionBehaviour>();

		private void Awake()
		{
			// Conditions are subscribed once in Awake, so conditions added to the list later are
			// never heard.
			foreach (var condition in _conditions)
			{
				condition.Met += Condition_Met;
			}
		}

		private void Condition_Met(object sender, ConditionMetEventArgs e)
		{
			_audio.Play();
		}
	}
}
