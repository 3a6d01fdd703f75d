/*
 * On Awake, replaces the attached Text component's string with a Japanese or English variant and
 * can override its font size.
 */
using UnityEngine.UI;
using UnityEngine;

public class TextSwitcher : MonoBehaviour
{
    public string textJpn;
    public string textEng;
    public int fontSize;

    public string pcTextJpn;
    public string pcTextEng;
    public int pcFontSize;

    // Use this for initialization
    void Awake()
    {
        Text textComponent = GetComponent<Text>();
        // Within each language, the pc variant wins when non-empty, then the plain variant; if
        // both are null or empty, the text already set on the component stays as it is.
        if (Util.isJapaneseEnvironment())
        {
            if (pcTextJpn != null && pcTextJpn.Length > 0)
            {
                textComponent.text = pcTextJpn;
            }
            else if (textJpn != null && textJpn.Length > 0)
            {
                textComponent.text = textJpn;
            }
        }
        else
        {
            if (pcTextEng != null && pcTextEng.Length > 0)
            {
                textComponent.text = pcTextEng;
            }
            else if (textEng != null && textEng.Length > 0)
            {
                textComponent.text = textEng;
            }
        }

        // A value of zero or below keeps the component's existing font size.
        if (pcFontSize > 0)
        {
            textComponent.fontSize = pcFontSize;
        }
    }
}
