/// <summary>
/// Declares a single Use method taking no arguments and returning nothing.
/// </summary>
public interface Item
{
    void Use();
}
