/*
 * Logs a Connected analytics event carrying the band's MAC address after the first successful
 * connection. Start listens for connection state changes. The first Connected state subscribes to
 * the toy's responses and sends a getmacaddr command. The first GetMACAddress response with an
 * addr entry is logged, and the handler then unsubscribes.
 */
using UnityEngine;
using Scripts.Connection;
using Scripts.Connection.Behaviours;
using Sytavan;
using System.Collections.Generic;

namespace Scripts.Analytics
{
	public class LogMACAddressOnConnectionBehaviour : MonoBehaviour
	{
		IConnectionAdapter _connectionAdapter;
		ForceBandToy _forceBandToy;

		bool _firstTime = true;

		IConnectionAdapter ConnectionAdapter 
		{
			get 
			{
				if(_connectionAdapter == null)
				{
					_connectionAdapter = AbstractConnectionAdapterBehaviour.Instance;
				}
				return _connectionAdapter;
			}
		}

		void Start()
		{
			ConnectionAdapter.ConnectionStateChanged += ConnectionAdapter_ConnectionStateChanged;
		}

		void OnDestroy()
		{
			if (_forceBandToy != null)
			{
				_forceBandToy.ReceivedResponse -= ForceBandToy_ReceivedResponse;
			}
		}

		void ConnectionAdapter_ConnectionStateChanged (object sender, ConnectionEventArgs e)
		{
			// Once a Connected state has been seen, all later changes are ignored, so a
			// reconnection never asks again.
			if(!_firstTime)
			{
				return;
			}

			if(e.ConnectionState == ConnectionState.Connected)
			{
				_firstTime = false;
				_forceBandToy = ConnectionAdapter.ForceBandToy;
				_forceBandToy.ReceivedResponse += ForceBandToy_ReceivedResponse;
				_forceBandToy.SendSistr(SistrFactory.MakeCommandSistr("getmacaddr"));
			}
		}

		void ForceBandToy_ReceivedResponse (object sender, ToyReceivedResponseEventArgs e)
		{
			if(e.Response.Type == Response.ResponseType.GetMACAddress)
			{
				if(e.Response.Data.ContainsKey("addr"))
				{
					// Dashes are stripped; for example, A-B-C becomes ABC.
					string macAddy = e.Response.Data["addr"].Replace("-", string.Empty);

					Dictionary<string, string> parameters = new Dictionary<string, string>()
					{
						{"MACADDRESS", macAddy}
					};

					AnalyticsControlBehaviour.Instance.LogParameterizedEvent("Connected", parameters, false);

					if (_forceBandToy != null)
					{
						_forceBandToy.ReceivedResponse -= ForceBandToy_ReceivedResponse;
						_forceBandToy = null;
					}
				}
			}	
		}
	}
}
