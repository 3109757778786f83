/*
 * Shows a countdown of remaining audio update time that is not linked to actual progress. Start
 * picks an inspector duration based on the adapter's current filter. Each frame formats the
 * remaining time and subtracts the frame delta, stopping at zero.
 */
using AudioUpdater;
using Localization;
using UnityEngine;
using UnityEngine.UI;
public class FakeAudioUpdateTimeLeftBehaviour : MonoBehaviour
{
    [SerializeField]
    private Text _timeLeftLabel;

    [SerializeField]
    private int _secondsForRequiredUpdate; 

    [SerializeField]
    private int _secondsForLanguageOnlyUpdate;

    [SerializeField]
    private int _secondsForRequiredPlusLanguageUpdate;

    [SerializeField]
    private int _secondsForOptionalUpdate;

    private float _secondsRemaining;

    void Start() 
    {
        InitializeTimeRemaining();
	}

    private void InitializeTimeRemaining()
    {
        // A filter with no case here leaves the countdown at 0, so the under-a-minute text shows
        // from the first frame.
        switch (SingletonBehaviour<ForceBandAudioUpdaterAdapterBehaviour>.Instance.CurrentAudioUpdateFilter)
        {
            case AudioUpdateFilter.Required:
                _secondsRemaining = _secondsForRequiredUpdate;   
                break;
            case AudioUpdateFilter.Spoken:
                _secondsRemaining = _secondsForLanguageOnlyUpdate;   
                break;
            case AudioUpdateFilter.SpokenAndRequired:
                _secondsRemaining = _secondsForRequiredPlusLanguageUpdate;   
                break;
            case AudioUpdateFilter.Rev10:
                _secondsRemaining = _secondsForOptionalUpdate;   
                break;
        }
    }

	void Update() 
	{
	    if (_secondsRemaining < 60)
	    {
	        // Under 60 s the label shows a fixed one-minute message, with 1 supplied for both
	        // format slots.
	        _timeLeftLabel.text = string.Format(LocalizationUtility.GetLocalizedString("{1} MINUTE REMAINING"), 1, 1); //LESS THAN A MINUTE LEFT
	    }
	    else
	    {
	        var totalSeconds = Mathf.CeilToInt(_secondsRemaining);
	        // 3725 s gives 1 h, 2 min and 5 s and shows "1 : 02 : 05". 125 s shows "02 : 05".
	        var hours = totalSeconds / 3600;
	        var minutes = (totalSeconds % 3600) / 60;
	        var seconds = totalSeconds % 60;

	        if (hours > 0)
	        {
	            _timeLeftLabel.text = string.Format("{0} : {1:D2} : {2:D2}", hours, minutes, seconds);
	        }
	        else
	        {
	            _timeLeftLabel.text = string.Format("{0:D2} : {1:D2}", minutes, seconds);
	        }
	    }

	    _secondsRemaining = Mathf.Max(_secondsRemaining -= Time.deltaTime, 0);
	}
}
