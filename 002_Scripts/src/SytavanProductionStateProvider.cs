/*
 * Exposes build-mode flags and, outside production, draws a red staging label near the bottom-left
 * of the screen. In non-debug player builds both flags are forced: IsProductionBuild is always
 * true and EnableDevOptions always false, so the inspector values only take effect in debug builds
 * and the Editor.
 */
using I2.Loc;
using UnityEngine;

public class SytavanProductionStateProvider : SingletonBehaviour<SytavanProductionStateProvider>
{

    [SerializeField]
    private bool _isProductionBuild = false;

    [Header("Set localization sheet:")]
    [SerializeField]
    private LanguageSource _i2LanguageSheet = null;

    [SerializeField]
    private bool _enableDevOptions = true;

    private GUIStyle style = new GUIStyle();

    public bool EnableDevOptions
    {
        get
        {
            return Debug.isDebugBuild ? _enableDevOptions : false;
        }
    }

    public bool IsProductionBuild
    {
        get
        {
            return Debug.isDebugBuild ? _isProductionBuild : true;
        }
    }

    private void Start()
    {
        style.fontSize = 12;
        // The vertical offset is computed once in Start from the screen height at that moment,
        // placing the 12-point label 14 pixels above the bottom edge.
        style.contentOffset = new Vector2(2, Screen.height - 14);
        style.richText = true;
    }

    private void OnGUI()
    {
        if (!IsProductionBuild)
        {
            GUILayout.Label("<color=red>STAGING BUILD</color>", style);
        }
    }
}
