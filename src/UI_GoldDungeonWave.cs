/*
 * Wave UI object with no per-frame logic; DeleteUI destroys its own GameObject.
 */
using UnityEngine;

public class UI_GoldDungeonWave : MonoBehaviour
{
    void Awake()
    {
    }


    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
    }

    void DeleteUI()
    {
        Destroy(gameObject);
    }
}
