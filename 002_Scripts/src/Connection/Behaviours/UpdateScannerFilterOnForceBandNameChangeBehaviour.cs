/*
 * Keeps the connection adapter's scanner filter in step with the stored band name. Awake
 * subscribes to the name-updated event, Start can apply the filter once, and every later name
 * update applies it again. OnDestroy detaches the handler.
 */
using Attributes;
using Settings;
using UnityEngine;

#pragma warning disable 0067

namespace Connection.Behaviours
{
    public class UpdateScannerFilterOnForceBandNameChangeBehaviour : MonoBehaviour
    {
        [SerializeField, Require]
        private ForceBandConnectionAdapterBehaviour _connectionAdapter;

        [SerializeField, Require]
        private MyForceBandNamePrefManagerBehaviour _namePrefManager;

        /// <summary>
        /// When true, the filter is refreshed once in Start, which Unity runs after Awake, so the
        /// name subscription already exists by then.
        /// </summary>
        [SerializeField]
        private bool _updateOnStart = true;

        private void Awake()
        {
            _namePrefManager.ForceBandNameUpdated += NamePrefManager_ForceBandNameUpdated;
        }

        private void Start()
        {
            if (_updateOnStart)
            {
                _connectionAdapter.UpdateScannerFilter();
            }
        }

        private void NamePrefManager_ForceBandNameUpdated(object sender, ForceBandNameUpdatedEventArgs e)
        {
            _connectionAdapter.UpdateScannerFilter();
        }

        private void OnDestroy()
        {
            if(_namePrefManager != null)
            {
                _namePrefManager.ForceBandNameUpdated -= NamePrefManager_ForceBandNameUpdated;
            }
        }
    }
}
