/*
 * On a button click, maps the first active toggle to a language by its object name and stores it
 * in Global.selectedLanguage and in the saved credentials. It then swaps the language panel for
 * the login object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SetLanguage : MonoBehaviour
{
    [SerializeField] private GameObject languageSelectionPanel;
    [SerializeField] private GameObject loginScriptHandler;
    [SerializeField] private ToggleGroup languageToggleGroup;

    private LoadGameData gameData;

    void Start()
    {
        gameData = Singleton<LoadGameData>.Instance;

        GetComponent<Button>().onClick.AddListener(() => {
            ChangeLanguage();
        });
    }

    public void ChangeLanguage()
    {
        // First() throws if no toggle is active. A toggle name not listed here leaves the previous
        // language unchanged.
        switch(languageToggleGroup.ActiveToggles().First().name){
            case "Toggle (1)":
                Global.selectedLanguage =  Global.Languages.FRENCH;
            break;
            case "Toggle (2)":
                Global.selectedLanguage =  Global.Languages.ENGLISH;
            break;
            case "Toggle (3)":
                Global.selectedLanguage =  Global.Languages.ARABIC;
            break;
        }

        gameData.creds.Language = Global.selectedLanguage.ToString();
        gameData.SaveData(gameData.creds);

        languageSelectionPanel.SetActive(false);
        // Activating the object runs LoginController.OnEnable before SetPanels, so its field
        // lookups follow the newly chosen language.
        loginScriptHandler.SetActive(true);
        loginScriptHandler.GetComponent<LoginController>().SetPanels();
    }
}
