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
