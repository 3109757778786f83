/*
 * Scene component that builds a band-name condition around the shared
 * MyForceBandNamePrefManagerBehaviour singleton, which it looks up the first time a condition is
 * requested.
 */
namespace Settings {

    public class HasForceBandNameConditionBehaviour : ConditionsV2.AbstractPassiveConditionBehaviour {

        private IForceBandNamePrefManager _namePrefManager;

        /// <summary>
        /// Cached after the first lookup that succeeds; a null result is tried again next time.
        /// </summary>
        private IForceBandNamePrefManager NamePrefManager {
            get {
                if (_namePrefManager == null) {
                    _namePrefManager = SingletonBehaviour<MyForceBandNamePrefManagerBehaviour>.Instance;
                }
                return _namePrefManager;
            }
        }


        protected override ConditionsV2.ICondition GetCondition() {
            return new HasForceBandNameCondition(NamePrefManager);
        }
    }
}
