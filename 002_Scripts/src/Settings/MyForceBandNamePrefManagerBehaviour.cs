/*
 * Exposes one shared name preference manager as a scene singleton. Every property and
 * ForgetForceBand forward to an inner MyForceBandNamePrefManager that is created on first use. The
 * inner manager's two update events are raised again with this component as sender, but only after
 * Start has subscribed to them.
 */
using Scripts.Connection;
using System;

namespace Settings {
	public class MyForceBandNamePrefManagerBehaviour : SingletonBehaviour<MyForceBandNamePrefManagerBehaviour>, IForceBandNamePrefManager {

		private IForceBandNamePrefManager _namePrefManager;

		public event EventHandler<ForceBandNameUpdatedEventArgs>ForceBandNameUpdated;

		public event EventHandler<ForceBandNameUpdatedEventArgs>ForceBandNickNameUpdated;

		/// <summary>
		/// Created lazily, so properties read before Start still work; only the event forwarding
		/// waits for Start.
		/// </summary>
		private IForceBandNamePrefManager NamePrefManager {
			get {
				if (_namePrefManager == null) {
					_namePrefManager = new MyForceBandNamePrefManager();
				}
				return _namePrefManager;
			}
		}


		public string MyForceBandName {
			get {
				return NamePrefManager.MyForceBandName;
			}
			set {
				NamePrefManager.MyForceBandName = value;
			}
		}


		public string DefaultValue {
			get {
				return NamePrefManager.DefaultValue;
			}
		}


		public bool HasName {
			get {
				return NamePrefManager.HasName;
			}
		}


		public string MyForceBandNickName {
			get {
				return NamePrefManager.MyForceBandNickName;
			}
		
			set {
				NamePrefManager.MyForceBandNickName = value;
			}
		}


		public bool HasNickName {
			get {
				return NamePrefManager.HasNickName;
			}
		}


		private void Start() {
			// Changes made before Start runs are still written, but they are not raised again to
			// this component's listeners.
			NamePrefManager.ForceBandNameUpdated += NamePrefManager_ForceBandNameUpdated;
			NamePrefManager.ForceBandNickNameUpdated += NamePrefManager_ForceBandNickNameUpdated;
		}


		void NamePrefManager_ForceBandNameUpdated(object sender, ForceBandNameUpdatedEventArgs e) {
			if (ForceBandNameUpdated != null) {
				// Passes the original event args on unchanged; only the sender is replaced.
				ForceBandNameUpdated(this, e);
			}
		}


		void NamePrefManager_ForceBandNickNameUpdated(object sender, ForceBandNameUpdatedEventArgs e) {
			if (ForceBandNickNameUpdated != null) {
				ForceBandNickNameUpdated(this, e);
			}
		}


		public override void OnDestroy() {
			base.OnDestroy();
			// Checks the field rather than the property, so destroying the component never creates
			// a manager just to unsubscribe from it.
			if (_namePrefManager != null) {
				_namePrefManager.ForceBandNameUpdated -= NamePrefManager_ForceBandNameUpdated;
				_namePrefManager.ForceBandNickNameUpdated -= NamePrefManager_ForceBandNickNameUpdated;
			}
		}


		public void ForgetForceBand() {
			NamePrefManager.ForgetForceBand();
		}
	}
}
