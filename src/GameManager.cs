using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
struct MaskStruct
{
    /// <summary>
    /// The object, its two sprites and the Image that shows the current one.
    /// </summary>
    public GameObject maskObject;
    public Sprite maskNormal;
    public Sprite maskHighlight;
    public Image imageComponent;
}
public enum MaskType
{
    DEFAULT,
    VEDERE,
    SPOSTARE,
    SENTIRE,
}

/// <summary>
/// Game state read by the camera, the interaction and the tutorial; the first instance is kept.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager instance;
    public static GameManager Instance => instance;

    // True while the tutorial is open, so the camera does not turn.
    [SerializeField] private bool isTutorial = true;
    // True while a puzzle is being worked: the pointer picks on the puzzle layers.
    private bool isInteracted;

    public bool IsTutorial { get => isTutorial; set => isTutorial = value; }
    public bool IsInteracted { get => isInteracted; set => isInteracted = value; }

    private void Awake()
    {
        if (Instance == null)
        {
            instance = this;
            return;
        }

        Destroy(gameObject);
    }
}
