/*
 * Each frame, clamps the attached UI text to the configured range when it parses as an integer, so
 * with the defaults 0 becomes 1 and 150 becomes 120. Empty or non-numeric text is left alone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.UI
{
	[RequireComponent(typeof(Text))]
	public class AgeTextValidatorBehaviour : MonoBehaviour
	{
		#region non-public

		[SerializeField]
		private int _minimumAge = 1;

		[SerializeField]
		private int _maximumAge = 120;

		private Text _text;

		private void Awake()
		{
			_text = GetComponent<Text>();
		}

		private void Update()
		{
			int age;
			if(int.TryParse(_text.text, out age))
			{
				if(age < _minimumAge)
				{
					_text.text = _minimumAge.ToString();
				}

				if(age > _maximumAge)
				{
					_text.text = _maximumAge.ToString();
				}
			}
		}

		#endregion
	}
}
