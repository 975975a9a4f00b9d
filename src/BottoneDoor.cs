using UnityEngine;

/// <summary>
/// A button of a Door: a press sends its number to the door, which releases all on a wrong one.
/// </summary>
public class BottoneDoor : MonoBehaviour, Interactable
{
    [SerializeField] private Door door;
    [SerializeField] private int number;
    [SerializeField] private string pressSound = "Press";
    [SerializeField] private string releaseSound = "Release";

    private Animator animator;

    public Animator Animator => animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Interact()
    {
        animator.SetTrigger("Press");
        Audio.OnAudio?.Invoke(pressSound);
        door.CurrentIndex = number;
        door.AddButton(gameObject);
        door.CheckCombination();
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
