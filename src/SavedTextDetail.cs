/*
 * Shows one saved entry as a row of labels for the plain text, the encrypted text and the heading,
 * and gives the row a delete button. The heading prefix depends on isPasswordField, so that flag
 * must be set before heading is assigned. Deletion passes this row to LoadGameData.DeleteData.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class SavedTextDetail : MonoBehaviour
{
    [SerializeField] private Text simpleTextLabel;
    [SerializeField] private Text encryptedTextLabel;
    [SerializeField] private Text headingText;
    [SerializeField] private Button deleteButton;

    private LoadGameData gameData;

    public bool isPasswordField = false;

    public string simpleText
    {
        get
        {
            return simpleTextLabel.text;
        }
        set
        {
            simpleTextLabel.text = value;
        }
    }

    public string encryptedText {
        set
        {
            encryptedTextLabel.text = value;
        }
    }

    public string heading {
        set
        {
            // With isPasswordField true and value "bank", the heading reads "password - bank".
            headingText.text = (isPasswordField?"password":"message")+" - "+value;
        }
    }

    void Start()
    {
        gameData = FindObjectOfType<LoadGameData>();

        deleteButton.onClick.AddListener(() => {
            DeleteFromDatabase();
        });
    }

    void DeleteFromDatabase()
    {
        // On a result of 1, the parent is turned off and then on again, which fires OnDisable and
        // OnEnable on its components. Any other result quits the application.
        if(gameData.DeleteData(this) == 1)
        {
            transform.parent.gameObject.SetActive(false);
            transform.parent.gameObject.SetActive(true);
        }
        else
        {
            Application.Quit();
        }
    }
}
