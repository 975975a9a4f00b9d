/*
 * Lets an interactable object start a dialogue and hand its combination and itself to a keypad
 * component, unless already marked completed.
 */
using UnityEngine;

/// <summary>
/// Gestisce un puzzle interattivo collegato a peluche adottabili tramite tastiera.
/// </summary>
public class ObjectPuzzle : MonoBehaviour, Interactable
{
    [Header("Components")]
    [SerializeField] private DialogueComponent dialogueComponent;
    [SerializeField] private Tastiera tastieraComponent;

    [Header("Puzzle Settings")]
    [SerializeField] private int[] combination;
    private bool isCompleted = false;

    public bool IsCompleted { get => isCompleted; set => isCompleted = value; }

    public void ClearInteract()
    {

    }

    public void Interact()
    {
        // A completed puzzle ignores further interaction; this class changes the flag only through
        // IsCompleted.
        if (isCompleted) return;

        dialogueComponent.StartDialogue();
        tastieraComponent.SetCombination(combination);
        tastieraComponent.SetCurrentObject(this);
    }

    public void UpdateInteract()
    {

    }
}
