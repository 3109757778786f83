/*
 * Sends one stgetall command to the force band per run, and only if a test web request completes
 * without error.
 */
using Scripts.Connection.Behaviours;
using Sytavan;
using UnityEngine;

namespace Scripts.Analytics
{
	public class UpdateFirmwareStatsOnStartBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Static, so it is shared across instances and scenes. It is set before the request, so a
		/// failed check is never retried.
		/// </summary>
		private static bool _hasPosted = false;

		void Start()
		{
			if (!_hasPosted)
			{
				var connectionAdapter = AbstractConnectionAdapterBehaviour.Instance;
				var forcebandToy = connectionAdapter.ForceBandToy;

				if (forcebandToy != null)
				{
					_hasPosted = true;
					StartCoroutine(this.sendIfConnected(forcebandToy));
				}
			}
		}

		System.Collections.IEnumerator sendIfConnected(ForceBandToy forcebandToy)
		{
			var www = new WWW("https://www.bing.com/");

			yield return www;

			if (string.IsNullOrEmpty(www.error)) 
			{
				forcebandToy.SendSistr(SistrFactory.MakeCommandSistr("stgetall"));
			} 
		}
	}
}
