/*
 * Inherits MaskBase unchanged and adds no layer toggling of its own.
 */
using UnityEngine;

public class MaskDefault: MaskBase
{
}
