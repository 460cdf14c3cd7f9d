/*
 * Keeps a list of the game objects now overlapping this object's trigger collider. Entering adds
 * an object once and leaving removes it. The list is built in Awake, so the trigger callbacks
 * always find it ready.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaChecker : MonoBehaviour
{
    public List<GameObject> Targets { get; private set; }
    
    void Awake()
    {
        this.Targets = new List<GameObject>();
    }
    
    void OnTriggerEnter(Collider collider)
    {
        if (false == this.Targets.Contains(collider.gameObject))
        {
            this.Targets.Add(collider.gameObject);
        }
    }
    
    void OnTriggerExit(Collider collider)
    {
        if (this.Targets.Contains(collider.gameObject))
        {
            this.Targets.Remove(collider.gameObject);
        }
    }
}
