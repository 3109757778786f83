/*
 * Picks one of two scene names for the PostConnectionSceneProviderBehaviour singleton, based on
 * whether a stored HasCompletedDroidControl flag is set.
 */
using Attributes;
using Settings;
using UnityEngine;

namespace Utilities
{
	public class SetNextSceneForDroidControlBehaviour : MonoBehaviour
	{
        private const string kHasCompletedDroidControl = "HasCompletedDroidControl";

        [SerializeField] [Require]
		private string _nextSceneOption1;
        [SerializeField] [Require]
		private string _nextSceneOption2;

        private PlayerPrefsAdapter _playerPrefsAdapter;

        /// <summary>
        /// Created on first use and reused afterwards.
        /// </summary>
        private PlayerPrefsAdapter PlayerPrefsAdapter
        {
            get
            {
                if ( _playerPrefsAdapter == null )
                {
                    _playerPrefsAdapter = new PlayerPrefsAdapter();
                }

                return _playerPrefsAdapter;
            }
        }

        public void SetNextScene()
        {
            // A missing key reads as false, so a first run with no saved flag gets
            // _nextSceneOption1. Only a stored true selects _nextSceneOption2.
            if ( !PlayerPrefsAdapter.GetBool( kHasCompletedDroidControl, false ) )
            {
                SingletonBehaviour<PostConnectionSceneProviderBehaviour>.Instance.NextScene = _nextSceneOption1;
            }
            else
            {
                SingletonBehaviour<PostConnectionSceneProviderBehaviour>.Instance.NextScene = _nextSceneOption2;
            }
        }
	}
}
