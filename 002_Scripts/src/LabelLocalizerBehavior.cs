/*
 * Fills the sibling Text with a key's translation, both at Awake and whenever Key is set. When the
 * system language is Simplified Chinese, it first swaps in a font loaded from Resources.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LabelLocalizerBehavior : MonoBehaviour
{
    [SerializeField]
    private string m_Key;

    public string Key
    {
        get { return m_Key; }
        set
        {
            m_Key = value;
            LocalizeForKey(value);
        }
    }

    private void Awake()
    {
        LocalizeForKey(m_Key);
    }

    private void LocalizeForKey(string key)
    {
        Localizer localizer = Localizer.DefaultLocalizer;
        Text label = GetComponent<Text>();

        if (DoesNeedAlternateFont())
            label.font = GetAlternateFont();

        // An empty key or a missing translation leaves the label's text unchanged, although the
        // font swap has already happened.
        if (label == null || key == null || key == string.Empty)
        {
            return;
        }
        string text = localizer.Localize(key);

        if (string.IsNullOrEmpty(text)) {
            return;
        }

        label.text = text;
    }

    private static bool DoesNeedAlternateFont()
    {
        return Application.systemLanguage == SystemLanguage.ChineseSimplified;
    }

    private static Font GetAlternateFont()
    {
        return Resources.Load("Fonts/FZCuYuan-M03", typeof(Font)) as Font;
    }
}
