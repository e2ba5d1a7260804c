/*
 * Wires the privacy-policy button so a click opens a fixed privacy-policy web address through
 * Application.OpenURL.
 */
using UnityEngine.UI;
using UnityEngine;

public class SettingsPanel : MonoBehaviour
{
    [SerializeField] private Button privacyPolicyButton;

    void Start()
    {
        privacyPolicyButton.onClick.AddListener(() => {
            OnPrivacyPolicyButtonClicked();
        });    
    }

    void OnPrivacyPolicyButtonClicked()
    {
        Application.OpenURL("https://privacy-policy.example/document");
    }
}
