/*
 * Marker attribute with no data, usable on serialized fields.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{
    public EnumFlagsAttribute() { }
}
