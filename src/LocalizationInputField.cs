/*
 * Each time it is enabled, shows the Arabic input field for Arabic and the shared field for
 * English or French, hiding the other; any other language changes neither field and only logs.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationInputField : MonoBehaviour
{
    [SerializeField] InputField inputFieldEnglishFrench;
    [SerializeField] InputField inputFieldArabic;

    private void OnEnable()
    {
        switch (Global.selectedLanguage)
        {
            case Global.Languages.ENGLISH:
            case Global.Languages.FRENCH:
                inputFieldEnglishFrench.gameObject.SetActive(true);
                inputFieldArabic.gameObject.SetActive(false);
                break;
            case Global.Languages.ARABIC:
                inputFieldArabic.gameObject.SetActive(true);
                inputFieldEnglishFrench.gameObject.SetActive(false);
                break;
            default:
                Debug.Log("No Case found!!");
                break;
        }
    }

}
