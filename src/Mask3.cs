/*
 * Derives straight from MonoBehaviour; its Start and Update are empty.
 */
using UnityEngine;

public class Mask3: MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        
    }
}
