/*
 * Runs the two password screens. SetPanels shows the set-password panel when the stored password
 * is empty, and the enter-password panel otherwise. OnEnable first looks up each screen's controls
 * by child path, picking the Arabic input field or the one shared by English and French from
 * Global.selectedLanguage, and then attaches the listeners. The set screen shows an encoded
 * preview of the typed password and saves it through LoadGameData. The check screen verifies after
 * a random delay. Both paths end in StartGame, which swaps the login panels for the game panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoginController : MonoBehaviour
{
    [SerializeField] GameObject SetPasswordPanel;
    [SerializeField] GameObject EnterPasswordPanel;
    [SerializeField] GameObject ConfirmatioPopup;
    [SerializeField] GameObject GamePanel;
    [SerializeField] GameObject setPasswordErrorPanel;
    [SerializeField] Animator passwordVerifyingAnimator;

    InputField passwordInput; 
    InputField encodedPassword;
    Button SavePassword;
    InputField takePassword;
    Button checkPassword;
    Text ErrorPanel;

    LoadGameData gameData;

    private void Awake()
    {
        // The shared LoadGameData instance supplies the encoding, saving, verification and stored
        // credentials used by every listener below.
        gameData = Singleton<LoadGameData>.Instance;
    }

    private void OnEnable()
    {
        // Each Initialize call must come before its SetListeners call, because the listeners
        // attach to the fields that Initialize finds; in the other order they would be null.
        Initialize_SetPassword();
        SetListeners_SetPassword();
        Initialize_CheckPassword();
        SetListeners_CheckPassword();
    }

    private void Initialize_CheckPassword()
    {   
        switch (Global.selectedLanguage)
        {
            case Global.Languages.ARABIC:
                takePassword = EnterPasswordPanel.transform.Find("Contents/Block2/PasswordInputField_A").GetComponent<InputField>();
                break;
            default:
                takePassword = EnterPasswordPanel.transform.Find("Contents/Block2/PasswordInputField_EF").GetComponent<InputField>();
                break;
        }

        checkPassword = EnterPasswordPanel.transform.Find("Contents/Block2/VerifyMeButton").GetComponent<Button>();
        ErrorPanel = EnterPasswordPanel.transform.Find("Contents/Show Error").GetComponent<Text>();
    }

    private void Initialize_SetPassword()
    {                
        switch (Global.selectedLanguage)
        {
            case Global.Languages.ARABIC:
                passwordInput = SetPasswordPanel.transform.Find("Contents/Block3/PasswordInputField_A").GetComponent<InputField>();
                break;
            default:
                passwordInput = SetPasswordPanel.transform.Find("Contents/Block3/PasswordInputField_EF").GetComponent<InputField>();
                break;
        }
        
        encodedPassword = SetPasswordPanel.transform.Find("Contents/Block4/EncryptedInputField").GetComponent<InputField>();
        SavePassword = SetPasswordPanel.transform.Find("Contents/Block3/SetButton").GetComponent<Button>();
        
        // Saving stays disabled until the value-changed listener sees exactly four characters.
        SavePassword.interactable = false;
    }

    private void SetListeners_SetPassword()
    {
        // The preview concatenates GetCode's result for each typed character and then appends the
        // last character in upper case and then lower case. For "ab" the preview is GetCode("a") +
        // GetCode("b") + "B" + "b". An empty string gives an empty preview.
        passwordInput.onValueChanged.AddListener((str) => {
            setPasswordErrorPanel.SetActive(false);

            string text = string.Empty;
            foreach (char ch in str) 
            {
                text += gameData.GetCode(ch.ToString());
            }
            if (str.Length > 0)
            {
                char lastChar = str[str.Length - 1];
                text += char.ToUpper(lastChar).ToString();
                text += char.ToLower(lastChar).ToString();
            }
            encodedPassword.text = text;

            // Only a length of exactly four enables saving, so three or five characters disable it
            // again.
            if (str.Length == 4)
            {
                SavePassword.interactable = true;
            }
            else
            {
                SavePassword.interactable = false;
            }

        });
        

        SavePassword.onClick.AddListener(() => {
          
            // A result of 1 from SaveData counts as success. Any other result quits the
            // application.
            if (gameData.SaveData(passwordInput.text) == 1) {  
                ConfirmatioPopup.transform.Find("WarningBlock/Password").GetComponent<Text>().text = passwordInput.text;
                ConfirmatioPopup.SetActive(true);

                // The game starts only after the user confirms in the popup, which shows the plain
                // password so it can be noted down.
                ConfirmatioPopup.transform.Find("SureButton").GetComponent<Button>().onClick.AddListener(() => {
                    
                    StartGame();

                });
            }
            else
                {
                    Application.Quit();
                }
        });


    }

    private void SetListeners_CheckPassword()
    {
        
        takePassword.onValueChanged.AddListener((str) =>{
            // Verify is enabled at two or more characters. At zero or one character, any earlier
            // error message is cleared and the button is disabled.
            if (str.Length > 1)
            {
                checkPassword.interactable = true;
            }
            else
            {
                ErrorPanel.text = string.Empty;
                checkPassword.interactable = false;
            }
        });

        checkPassword.onClick.AddListener(() => {
            StartCoroutine(VerifyingPassowrd());
        });
    }

    /// <summary>
    /// Disables the button and runs the animator during the wait. The integer overload of
    /// Random.Range excludes its maximum, so the wait is 3, 4 or 5 seconds.
    /// </summary>
    IEnumerator VerifyingPassowrd()
    {
        ErrorPanel.text = "";
        checkPassword.interactable = false;
        passwordVerifyingAnimator.enabled = true;

        yield return new WaitForSeconds(UnityEngine.Random.Range(3, 6));

        if (gameData.VerifyPassword(takePassword.text))
        {
            StartGame();
        }
        else
        {
            // After a failure the button stays disabled, because only a further edit that leaves
            // at least two characters enables it again.
            passwordVerifyingAnimator.enabled = false;
            ErrorPanel.text = "Wrong Password";
        }
    }

    void StartGame()
    {
        EnterPasswordPanel.SetActive(false);
        ConfirmatioPopup.SetActive(false);
        SetPasswordPanel.SetActive(false);

        GamePanel.SetActive(true);
    }

    public void SetPanels()
    {
        // An empty stored password marks the first run, which leads to the screen that creates
        // one.
        if (gameData.creds.Password == string.Empty)
        {
            SetPasswordPanel.SetActive(true);

        }else{
            EnterPasswordPanel.SetActive(true);
        }
    }
}
