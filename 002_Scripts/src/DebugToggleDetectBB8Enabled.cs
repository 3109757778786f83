/*
 * Toggles a static flag that switches robot detection off for debugging, and shows its state on a
 * label. Start sets the label once, and each toggle flips the flag and then refreshes the label.
 */
using Connection.Behaviours;
using UnityEngine;
using UnityEngine.UI;

public class DebugToggleDetectBB8Enabled : MonoBehaviour
{
    [SerializeField]
    private Text _buttonText;
    
    private void Start()
    {
        SetButtonText();
    }

    public void ToggleDetectBB8Enabled()
    {
        RobotDetectionAdapterBehaviour._debugDisableDetection =
            !RobotDetectionAdapterBehaviour._debugDisableDetection;

        SetButtonText();
    }

    private void SetButtonText()
    {
        // The flag is static and shared, so another instance's label only catches up on its own
        // Start or toggle.
        _buttonText.text = (RobotDetectionAdapterBehaviour._debugDisableDetection) 
            ? "BB-8 Detection Disabled" 
            : "BB-8 Detection Enabled"; 
    }
}
