/*
 * Gives masks empty overridable hooks plus helpers that set or clear one layer's bit in the main
 * camera's culling mask.
 */
using UnityEngine;

public class MaskBase: MonoBehaviour
{
    protected virtual void Start() { }
    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }
    protected void EnableLayer(int layer)
    {
        Camera.main.cullingMask |= 1 << layer;
    }

    protected void DisableLayer(int layer)
    {
        Camera.main.cullingMask &= ~(1 << layer);
    }
}
