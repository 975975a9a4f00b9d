/// <summary>
/// Contract PlayerInteract calls on a press, every frame of a hold, and on release.
/// </summary>
public interface Interactable
{
    void Interact();

    void UpdateInteract();

    void ClearInteract();
}
