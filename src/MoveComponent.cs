/*
 * Holds an entity's world position.
 */
using UnityEngine;

public class MoveComponent
{
    public Vector3 pos;
}
