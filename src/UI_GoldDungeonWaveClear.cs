using UnityEngine;

public class UI_GoldDungeonWaveClear : MonoBehaviour
{
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Removes the wave clear banner; has no callers in this class, so it is meant to be triggered
    /// externally.
    /// </summary>
    void DeleteUI()
    {
        Destroy(gameObject);
    }
}
