using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Holds one MaskStruct for each MaskType, in the enum's order; keys 1 to 4 wear them. DEFAULT is
/// worn at start.
/// </summary>
public class MaskManager : MonoBehaviour
{
    private static MaskManager instance;
    public static MaskManager Instance => instance;

    [SerializeField] private MaskStruct[] masks;
    private MaskType currentMaskType;

    public MaskType CurrentMaskType => currentMaskType;

    private void Awake()
    {
        if (Instance == null)
        {
            instance = this;
            return;
        }

        Destroy(gameObject);
    }

    private void Start()
    {
        WearMask(MaskType.DEFAULT);
    }

    private void Update()
    {
        if (Keyboard.current.digit1Key.wasPressedThisFrame) WearMask(MaskType.DEFAULT);
        if (Keyboard.current.digit2Key.wasPressedThisFrame) WearMask(MaskType.VEDERE);
        if (Keyboard.current.digit3Key.wasPressedThisFrame) WearMask(MaskType.SPOSTARE);
        if (Keyboard.current.digit4Key.wasPressedThisFrame) WearMask(MaskType.SENTIRE);
    }

    /// <summary>
    /// Activates the worn mask's object and highlights its image; the others go inactive and normal.
    /// </summary>
    public void WearMask(MaskType type)
    {
        currentMaskType = type;
        for (int i = 0; i < masks.Length; i++)
        {
            bool worn = i == (int)type;
            masks[i].maskObject.SetActive(worn);
            masks[i].imageComponent.sprite = worn ? masks[i].maskHighlight : masks[i].maskNormal;
        }
    }
}
