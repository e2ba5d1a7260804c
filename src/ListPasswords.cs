/*
 * Fills a list with saved passwords or saved messages each time the object is enabled, and flashes
 * a "copied" label on request. OnEnable destroys existing SavedTextDetail children and shows the
 * empty label when the chosen LoadGameData list has no entries. It then instantiates one prefab
 * per entry with its plain text, encrypted text, kind and a one-based number. EnableCopiedLabel
 * shows the message label and hides it after one second, restarting the timer on repeated calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ListPasswords : MonoBehaviour
{
    [SerializeField] GameObject contentPrefab;
    [SerializeField] GameObject emptyLabel;
    [SerializeField] GameObject messageLabel;
    /// <summary>
    /// Set in the inspector: true lists allSavedPassword, false lists allSavedMessages.
    /// </summary>
    public bool isPasswordList;
    /// <summary>
    /// Looked up in Awake, so a LoadGameData must be present in the scene when this object wakes.
    /// </summary>
    LoadGameData gameData;
    IEnumerator disableMessageLabelCoroutine;

    private void Awake() 
    {
        gameData = FindObjectOfType<LoadGameData>();
    }
    private void OnEnable()
    {
        foreach (SavedTextDetail child in this.transform.GetComponentsInChildren<SavedTextDetail>())
        {
            Destroy(child.gameObject);
        }

        if (isPasswordList)
        {
            emptyLabel.SetActive(gameData.allSavedPassword.Count == 0);

            foreach (var _savedPassword in gameData.allSavedPassword)
            {
                var _passwordContent = Instantiate(contentPrefab, this.transform);
                _passwordContent.GetComponent<SavedTextDetail>().simpleText = _savedPassword.SimplePassword;
                _passwordContent.GetComponent<SavedTextDetail>().encryptedText = _savedPassword.EncryptedPassword;
                _passwordContent.GetComponent<SavedTextDetail>().isPasswordField = true;

                // The heading is the index of the first entry with the same plain text plus one,
                // so the third entry gets "3"; entries with equal plain text would share the first
                // one's number.
                var _tempPasswordRef = gameData.allSavedPassword.Find(x => x.SimplePassword == _savedPassword.SimplePassword);
                _passwordContent.GetComponent<SavedTextDetail>().heading = (gameData.allSavedPassword.IndexOf(_tempPasswordRef) + 1).ToString();

            }
        }
        else
        {
            emptyLabel.SetActive(gameData.allSavedMessages.Count == 0);

            foreach (var _savedMessage in gameData.allSavedMessages)
            {
                var _messageContent = Instantiate(contentPrefab, this.transform);
                _messageContent.GetComponent<SavedTextDetail>().simpleText = _savedMessage.SimpleMessage;
                _messageContent.GetComponent<SavedTextDetail>().encryptedText = _savedMessage.EncryptedMessage;
                _messageContent.GetComponent<SavedTextDetail>().isPasswordField = false;

                var _messageRef = gameData.allSavedMessages.Find(x => x.SimpleMessage == _savedMessage.SimpleMessage);
                _messageContent.GetComponent<SavedTextDetail>().heading = (gameData.allSavedMessages.IndexOf(_messageRef) + 1).ToString();
            }
        }
    }

    public void EnableCopiedLabel()
    {
        if (disableMessageLabelCoroutine != null)
        {
            StopCoroutine(disableMessageLabelCoroutine);
        }

        messageLabel.SetActive(true);
        disableMessageLabelCoroutine = DisableMessageLabel();
        StartCoroutine(disableMessageLabelCoroutine);
    }

    IEnumerator DisableMessageLabel()
    {
        yield return new WaitForSeconds(1);
        messageLabel.SetActive(false);

        StopCoroutine(disableMessageLabelCoroutine);
    }
}
