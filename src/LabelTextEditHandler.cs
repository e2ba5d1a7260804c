/*
 * A button that cuts, copies or pastes the text of a target label through the system clipboard,
 * then asks an EditOptionHandler to flash the matching notification. Start picks the target label
 * by language, finds the handler on the parent or four levels up, and hooks each click to
 * OnButtonClicked.
 */
using UnityEngine;
using UnityEngine.UI;
using static Global;

public class LabelTextEditHandler : MonoBehaviour
{
    [SerializeField] GameObject[] targetLabels;

    GameObject targetLabel;
    EditOptionHandler editOptionHandlerRef;

    [SerializeField] TextEditOptions editOption;
    /// <summary>
    /// Reads and writes through an InputField when the target has one, else through its Text
    /// component, so the same button works on editable and read-only labels.
    /// </summary>
    private string TargetLabelText {
        get => targetLabel.GetComponent<InputField>() != null ? targetLabel.GetComponent<InputField>().text : targetLabel.GetComponent<Text>().text;
        set
        {
            if (targetLabel.GetComponent<InputField>() != null)
            {
                targetLabel.GetComponent<InputField>().text = value;
            }
            else
            {
                targetLabel.GetComponent<Text>().text = value;
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (targetLabels.Length > 1)
        {
            // With two or more targets, element 0 is the Arabic label and element 1 serves every
            // other language.
            targetLabel = Global.selectedLanguage == Languages.ARABIC ? targetLabels[0] : targetLabels[1];
        }
        else
        {
            targetLabel = targetLabels[0];
        }

        // The parent is checked first, and the ancestor four levels up is tried only if the parent
        // lacks the component.
        if (this.transform.parent.GetComponent<EditOptionHandler>() != null)
        {
            editOptionHandlerRef = this.transform.parent.GetComponent<EditOptionHandler>();
        }else if (this.transform.parent.parent.parent.parent.GetComponent<EditOptionHandler>() != null)
        {
            editOptionHandlerRef = this.transform.parent.parent.parent.parent.GetComponent<EditOptionHandler>();
        }
        else
        {
            Debug.Log("No EditOptionHandler found!!");
        }
        
        
        this.GetComponent<Button>().onClick.AddListener(() => { OnButtonClicked(); });
    }

    void OnButtonClicked()
    {
        if (editOption == TextEditOptions.CUT)
        {
            GUIUtility.systemCopyBuffer = TargetLabelText;
            // The text is copied to the clipboard before the label is cleared, so a cut keeps the
            // text available for a later paste.
            TargetLabelText = "";
        }
        else if (editOption == TextEditOptions.PASTE)
        {
            TargetLabelText = GUIUtility.systemCopyBuffer;
        }
        else if (editOption == TextEditOptions.COPY)
        {
            GUIUtility.systemCopyBuffer = TargetLabelText;
        }

        editOptionHandlerRef.EnableNotifcationLabel(editOption);
    }
}
