/*
 * An action that ends with success as soon as it executes. It holds two lazily built, cached
 * properties: the connection adapter singleton, and an app-mode adapter wrapped around that
 * connection adapter.
 */
using NodeCanvas.Framework;
using FSMTasks;
using ParadoxNotion.Design;
using Connection;

namespace FSMTasks
{
	[Category("Sytavan Tasks")]
	public class DoHapticFeedbackOnForceBandActionTask : ActionTask
	{
		private Scripts.Connection.IConnectionAdapter _connectionAdapter;
		private Scripts.Connection.IConnectionAdapter ConnectionAdapter
		{
			get
			{
				if(_connectionAdapter == null)
				{
					_connectionAdapter = SingletonBehaviour<Scripts.Connection.Behaviours.AbstractConnectionAdapterBehaviour>.Instance;
				}
				return _connectionAdapter;
			}
		}
		private IAppModeAdapter _appModeAdapter;
		private IAppModeAdapter AppModeAdapter
		{
			get
			{
				if (_appModeAdapter == null)
				{
					// Building this adapter reads ConnectionAdapter first, so the connection
					// singleton is fetched before the app-mode adapter is constructed around it.
					_appModeAdapter = new ForceBandAppModeAdapter(ConnectionAdapter);
				}
				return _appModeAdapter;
			}
		}
		#region NodeCanvasTasks

		protected override void OnExecute()
		{
			DoHapticFeedback();
		}

		#endregion NodeCanvasTasks

		private void DoHapticFeedback()
		{
			SendEndAction();
		}

		private void SendEndAction()
		{
			EndAction(true);
		}		
	}
}
