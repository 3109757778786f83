/*
 * A condition that is met whenever the app is not running on Android, plus a behaviour that
 * supplies a new instance of it; the condition holds no state, so its cleanup does nothing.
 */
using ConditionsV2;
using UnityEngine;

namespace AssetCopier {
	public class IsNotAndroidAbstractPassiveCondition : ConditionsV2.AbstractCondition {
		public IsNotAndroidAbstractPassiveCondition()
			: base() {
		}

		public override bool IsMet {
			get {
				return Application.platform != RuntimePlatform.Android;
			}
		}

		protected override void CleanupConditions() {
		}
	}

	public class IsNotAndroidAbstractPassiveConditionBehaviour : AbstractPassiveConditionBehaviour<IsNotAndroidAbstractPassiveCondition> {
		protected override ICondition GetCondition() {
			return new IsNotAndroidAbstractPassiveCondition();
		}
	}
}
