/*
 * Switches a crystal effect on one renderer by writing a float shader property through a property
 * block, so the shared material asset itself is left untouched.
 */
using UnityEngine;

public class OutlineActive: MonoBehaviour
{
    [SerializeField]
    private GameObject goOutline;
    [SerializeField]
    private Material mat;
    private Renderer rend;
    private MaterialPropertyBlock mpb;
    private static readonly int EnableCrystalID = Shader.PropertyToID("_EnableCrystal");
    private const int MATERIAL_INDEX = 0;

    private void OnEnable()
    {
        // The renderer and block are created on enable, so SetOutlineActive works only after this
        // component has been enabled.
        rend = goOutline.GetComponent<Renderer>();
        mpb = new MaterialPropertyBlock();
    }

    public void SetOutlineActive(bool value)
    {
        //Aggancia il materiale
        rend.GetPropertyBlock(mpb, MATERIAL_INDEX);
        //Imposta l'override del materiale
        mpb.SetFloat(EnableCrystalID, value ? 1f : 0f);
        //Riassegna il materiale
        rend.SetPropertyBlock(mpb, MATERIAL_INDEX);
    }
}
