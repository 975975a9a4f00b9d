/*
 * Loads the scene with the given build index, replacing the open scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIDialogue : MonoBehaviour
{
    public void ChangeScene(int index)
    {
        SceneManager.LoadScene(index);
    }
}
