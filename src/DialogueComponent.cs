using TMPro;
using UnityEngine;

/// <summary>
/// Shows its lines one at a time in a panel; while open the game is interacting and the cursor is
/// free for the keypad.
/// </summary>
public class DialogueComponent : MonoBehaviour
{
    [SerializeField] private GameObject dialoguePanel;
    [SerializeField] private TextMeshProUGUI dialogueText;
    [SerializeField] private string[] lines;

    private int currentLine;

    public void StartDialogue()
    {
        currentLine = 0;
        dialoguePanel.SetActive(true);
        dialogueText.text = lines[currentLine];
        GameManager.Instance.IsInteracted = true;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    /// <summary>
    /// For the panel's Next button: after the last line the panel closes and the cursor is locked again.
    /// </summary>
    public void NextLine()
    {
        currentLine++;
        if (currentLine < lines.Length)
        {
            dialogueText.text = lines[currentLine];
            return;
        }

        dialoguePanel.SetActive(false);
        GameManager.Instance.IsInteracted = false;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }
}
