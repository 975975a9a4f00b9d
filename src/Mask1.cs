/*
 * Shows layer 7 on the main camera while enabled and hides it again when disabled.
 */
using UnityEngine;

public class Mask1: MaskBase
{
    protected override void Start()
    {
        base.Start();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        EnableLayer(7);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        DisableLayer(7);
    }
}
