using UnityEngine;

/// <summary>
/// A key of the keypad: a press sends its number to the Tastiera, which releases it on a wrong
/// combination.
/// </summary>
public class BottoneTastiera : MonoBehaviour, Interactable
{
    [SerializeField] private Tastiera tastiera;
    [SerializeField] private int number;
    [SerializeField] private string pressSound = "Press";
    [SerializeField] private string releaseSound = "Release";

    private bool isPressed;
    private Animator animator;

    public bool IsPressed { get => isPressed; set => isPressed = value; }
    public Animator Animator => animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Interact()
    {
        // A pressed key ignores presses until the keypad releases it.
        if (isPressed) return;

        isPressed = true;
        animator.SetTrigger("Press");
        Audio.OnAudio?.Invoke(pressSound);
        tastiera.CurrentIndex = number;
        tastiera.AddButton(gameObject);
        tastiera.CheckCombination();
    }

    public void ResetSound()
    {
        Audio.OnAudio?.Invoke(releaseSound);
    }

    public void UpdateInteract()
    {

    }

    public void ClearInteract()
    {

    }
}
