/*
 * Shows a short-lived notification label for a cut, copy or paste action. Start maps the three
 * edit options to the serialized label array by position. EnableNotifcationLabel hides every
 * mapped label, cancels any pending hide, shows the chosen label and starts a one-second coroutine
 * that hides it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Global;

public class EditOptionHandler : MonoBehaviour
{
    [SerializeField] GameObject[] notifacationLables;
    Dictionary<TextEditOptions, GameObject> notifacationLablesSet = new Dictionary<TextEditOptions, GameObject>();
    IEnumerator disableMessageLabelCoroutine;
    GameObject messageLabel;

    // Start is called before the first frame update
    void Start()
    {
        // Array order is fixed: element 0 is CUT, 1 is COPY and 2 is PASTE, and an array with
        // fewer than three elements throws here.
        notifacationLablesSet.Add(TextEditOptions.CUT, notifacationLables[0]);
        notifacationLablesSet.Add(TextEditOptions.COPY, notifacationLables[1]);
        notifacationLablesSet.Add(TextEditOptions.PASTE, notifacationLables[2]);
    }

    public void EnableNotifcationLabel(TextEditOptions editOption)
    {
        foreach (KeyValuePair<TextEditOptions, GameObject> entry in notifacationLablesSet)
        {
            if (entry.Value != null)
            {
                entry.Value.SetActive(false);
            }
        }

        // Without this, a hide still running from an earlier call would turn off the newly shown
        // label before its full second.
        if (disableMessageLabelCoroutine != null)
        {
            StopCoroutine(disableMessageLabelCoroutine);
        }

        messageLabel = notifacationLablesSet[editOption];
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
