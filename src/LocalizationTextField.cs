/*
 * Sets a Text component's string and alignment from the current language whenever the object is
 * enabled, shaping Arabic text through ArabicFixer.Fix.
 */
using ArabicSupport;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationTextField : MonoBehaviour
{
    [SerializeField] string arabicDisplayText;
    [SerializeField] string englishDisplayText;
    [SerializeField] string frenchDisplayText;
    
    Text labelText;

    /// <summary>
    /// LowerLeft means the alignment has not been captured yet: the first OnEnable stores the
    /// label's own alignment, which English and French restore later. A label designed as LowerLeft
    /// is re-read on each enable.
    /// </summary>
    TextAnchor initialAnchor = TextAnchor.LowerLeft;

    void Start()
    {
    }

    void OnEnable()
    {
        labelText = this.GetComponent<Text>();

        if(initialAnchor == TextAnchor.LowerLeft)
        {
            initialAnchor = labelText.alignment;
        }

        string _targetText = string.Empty;
        switch (Global.selectedLanguage)
        {
            case Global.Languages.ENGLISH:
                labelText.alignment = initialAnchor;
                _targetText = englishDisplayText;
                break;
            case Global.Languages.ARABIC:
                // An object named "Placeholder" aligns upper right, and every other label aligns
                // middle right.
                labelText.alignment = this.name == "Placeholder" ? TextAnchor.UpperRight : TextAnchor.MiddleRight;
                _targetText = ArabicFixer.Fix(arabicDisplayText);
                break;
            case Global.Languages.FRENCH:
                labelText.alignment = initialAnchor;
                _targetText = frenchDisplayText;
                break;
            default:
                _targetText = englishDisplayText;
                break;
        }

        // An empty configured string leaves the existing text unchanged.
        if(_targetText != string.Empty)
        {
            labelText.text = _targetText;
        }
    }
}
