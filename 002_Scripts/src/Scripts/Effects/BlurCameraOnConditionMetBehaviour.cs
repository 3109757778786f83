/*
 * Enables a camera Blur effect as soon as any of the assigned active conditions reports that it is
 * met; nothing here turns it off again. Handlers are added in Awake and removed in OnDestroy.
 */
using ConditionsV2;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Scripts.Effects
{
	public class BlurCameraOnConditionMetBehaviour : MonoBehaviour
	{
	    [SerializeField]
	    private AbstractActiveConditionBehaviour[] _startConditions;

        [SerializeField]
        private  Blur _blurCam;

        void Awake()
	    {
	        // An unassigned array is skipped.
	        if (_startConditions != null)
	        {
	            foreach (var startCondition in _startConditions)
	            {
	                startCondition.Met += Condition_Met;
	            }
	        }
	    }

        void Condition_Met(object sender, ConditionMetEventArgs e)
        {
            _blurCam.enabled = true;
        }

	    void OnDestroy()
	    {
	        if (_startConditions != null)
	        {
	            foreach (var startCondition in _startConditions)
	            {
	                startCondition.Met -= Condition_Met;
	            }
	        }
	    }
	}
}
