/*
 * Shows a message by setting the text, then activating the hidden box object.
 */
using TMPro;
using UnityEngine;

public class MessageBox : MonoBehaviour
{
    public GameObject Box;
    public TextMeshProUGUI MessageText;

    public void ShowMessageBox(string message)
    {
        MessageText.text = message;
        Box.SetActive(true);
    }
}
