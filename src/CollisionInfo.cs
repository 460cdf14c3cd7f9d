/*
 * Event data that carries the raycast hit of a collision.
 */
using UnityEngine;


public class CollisionInfo : System.EventArgs
{
    public RaycastHit Hit;
}
