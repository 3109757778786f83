/*
 * Condition met whenever the supplied name preference manager reports HasName; it asks the manager
 * again on every check.
 */
namespace Settings {
	public class HasForceBandNameCondition : ConditionsV2.AbstractCondition {

		private IForceBandNamePrefManager _namePrefManager;


		public HasForceBandNameCondition(IForceBandNamePrefManager namePrefManager) {
			_namePrefManager = namePrefManager;	
		}


		public override bool IsMet {
			get {
				return _namePrefManager.HasName;
			}
		}


		protected override void CleanupConditions() {
			
		}
	}
}
