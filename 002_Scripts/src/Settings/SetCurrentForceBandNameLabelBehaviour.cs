/*
 * Keeps a text label showing the name of the connected Force Band, preferring the saved nickname
 * when the band matches the one stored as the user's own. The connection adapter and name
 * preference manager come from their singleton instances, fetched lazily on first use. The label
 * is set once in Start if a band is present, then refreshed on each switch to Connected and on
 * each nickname update while connected.
 */
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using UnityEngine;
using UnityEngine.UI;

namespace Settings
{
	public class SetCurrentForceBandNameLabelBehaviour : MonoBehaviour
	{
		[SerializeField, Attributes.Require]
		private Text _label;

		/// <summary>
		/// The name is substituted for {0}, so a format of "Band: {0}" with the name "Alpha" gives
		/// "Band: Alpha".
		/// </summary>
		[Attributes.Require, SerializeField]
		private string _format = "{0}";
		private IConnectionAdapter _connectionAdapter;
		private IForceBandNamePrefManager _namePrefManager;

		private IConnectionAdapter ConnectionAdapter
		{
			get
			{
				if (_connectionAdapter == null)
				{
					// Cached after the first read; until then the backing field stays null, which
					// OnDestroy uses to tell whether a subscription was made.
					_connectionAdapter = AbstractConnectionAdapterBehaviour.Instance;
				}
				
				return _connectionAdapter;
			}
		}

		private IForceBandNamePrefManager NamePrefManager
		{
			get
			{
				if (_namePrefManager == null)
				{
					_namePrefManager = MyForceBandNamePrefManagerBehaviour.Instance;
				}

				return _namePrefManager;
			}
		}

		private void Start()
		{
			if (ConnectionAdapter.ForceBandToy != null)
			{
				SetLabelWithForceBandName();
			}

			ConnectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
			NamePrefManager.ForceBandNickNameUpdated += NamePrefManager_ForceBandNickNameUpdated;
		}

		private void ConnectionAdapter_ConnectionStateChanged(object sender, ConnectionEventArgs e)
		{
			if (e.ConnectionState == ConnectionState.Connected)
			{
				SetLabelWithForceBandName();
			}
		}

		private void NamePrefManager_ForceBandNickNameUpdated(object sender, ForceBandNameUpdatedEventArgs e)
		{
			if (ConnectionAdapter.ConnectionState == ConnectionState.Connected)
			{
				// We don't acutally care about the event args, because we can figure out if we need to display that new name.
				SetLabelWithForceBandName();
			}
		}

		/// <summary>
		/// True only when a name is saved and it equals the connected toy's name exactly.
		/// </summary>
		private bool ConnectedForceBandIsMyForceBand()
		{
			return NamePrefManager.HasName && NamePrefManager.MyForceBandName == ConnectionAdapter.ForceBandToy.Name;
		}

		/// <summary>
		/// Picks the text in order: the nickname for the user's own band, then its saved name,
		/// otherwise the connected toy's own name.
		/// </summary>
		private void SetLabelWithForceBandName()
		{
			if (ConnectedForceBandIsMyForceBand())
			{
				if (NamePrefManager.HasNickName)
				{
					_label.text = string.Format(_format, NamePrefManager.MyForceBandNickName);
				}
				else
				{
					_label.text = string.Format(_format, NamePrefManager.MyForceBandName);	
				}
			}
			else
			{
				_label.text = string.Format(_format, ConnectionAdapter.ForceBandToy.Name);
			}
		}

		private void OnDestroy()
		{
			// Uses the backing fields rather than the properties so that destroying the object
			// never fetches a singleton just to unsubscribe.
			if (_connectionAdapter != null)
			{
				_connectionAdapter.ConnectionStateChanged -= ConnectionAdapter_ConnectionStateChanged;
			}

			if (_namePrefManager != null)
			{
				_namePrefManager.ForceBandNickNameUpdated -= NamePrefManager_ForceBandNickNameUpdated;
			}
		}
	}
}
