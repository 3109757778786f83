/*
 * Passes only when the connection adapter is in the expected state and the name of its connected
 * toy equals the name saved as the user's own. Both dependencies are singletons that are fetched
 * when first used and kept in interface fields.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Settings;
using UnityEngine;

namespace BehaviorTreeTasks
{
	[Category("Sytavan Conditions/Connection")]
	public class IsMyForceBandConnectedConditionTask : ConditionTask
	{
		public ConnectionState _expectedState;

		private IForceBandNamePrefManager _namePrefManager;
		private IConnectionAdapter        _connectionAdapter;

		private IForceBandNamePrefManager NamePrefManager 
		{
			get { 
				if (_namePrefManager == null) 
				{
					_namePrefManager = SingletonBehaviour<MyForceBandNamePrefManagerBehaviour>.Instance;
				}

				return _namePrefManager;
			}
		}

		private IConnectionAdapter ConnectionAdapter 
		{
			get 
			{
				if (_connectionAdapter == null) 
				{
					_connectionAdapter = SingletonBehaviour<AbstractConnectionAdapterBehaviour>.Instance;
				}
				return _connectionAdapter;
			}
		}

		protected override bool OnCheck ()
		{
			bool connectedToMyForceBand = false;
			// When no toy is present the name match stays false, so the check fails whatever the
			// connection state is.
			if (ConnectionAdapter.ForceBandToy != null)
			{
				Debug.Log ("IsMyForceBandConnectedConditionTask + Connection has force band toy with name: " + ConnectionAdapter.ForceBandToy.Name + " My force band name: " + NamePrefManager.MyForceBandName);
				// This is plain string equality, so the names must match exactly, including case.
				connectedToMyForceBand = NamePrefManager.MyForceBandName == ConnectionAdapter.ForceBandToy.Name;
			}

			return _expectedState == ConnectionAdapter.ConnectionState && connectedToMyForceBand;
		}
	}
}
