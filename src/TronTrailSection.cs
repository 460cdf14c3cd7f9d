/*
 * Plain holder for one trail sample's position, up direction and time value.
 */
using UnityEngine;

class TronTrailSection
{
    public Vector3 point;
    public Vector3 upDir;
    public float time;

    public TronTrailSection()
    {
    }

    public TronTrailSection(Vector3 p, float t)
    {
        point = p;
        time = t;
    }
}
