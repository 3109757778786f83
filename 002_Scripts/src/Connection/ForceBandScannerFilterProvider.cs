/*
 * Chooses how the scanner picks a band: by signal proximity, or by using the saved band name as a
 * name prefix.
 */
using Sytavan;
using Settings;

namespace Connection {
    public class ForceBandScannerFilterProvider : IScannerFilterProvider {
        private IForceBandNamePrefManager _namePrefManager;
        private sbyte _proximityThreshold;
        private bool _forceProximityFilter;
        
        public ForceBandScannerFilterProvider(IForceBandNamePrefManager namePrefManager, sbyte proximityThreshold) {
            this._namePrefManager = namePrefManager;
            this._proximityThreshold = proximityThreshold;
        }
        
        public bool ForceProximityFilter {
            set { _forceProximityFilter = value; }
        }
        
        public IToyFilter GetScannerFilter() {
            // Proximity is used when no name is saved or ForceProximityFilter was set to true.
            // Otherwise the single saved name is the only prefix.
            if (!_namePrefManager.HasName || _forceProximityFilter) {
                return new ProximityToyFilter(_proximityThreshold);
            } else {
                string[] NamePrefixes = { _namePrefManager.MyForceBandName };
                return new NamePrefixToyFilter(NamePrefixes);
            }
        }
	}
}
