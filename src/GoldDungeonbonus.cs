/*
 * Hidden bonus pickup that gives the local player a random cheat key from GoldDungeonManager when
 * touched. If unused, it removes itself after ten seconds.
 */
using UnityEngine;
using System.Collections;

public class GoldDungeonbonus : MonoBehaviour
{
    //보너스 히든 아이템
    bool m_bUse;
    void Awake()
    {
        BoxCollider coll = gameObject.AddComponent<BoxCollider>();
        coll.isTrigger = true;
        coll.size = new Vector3(2f, 2f, 2f);
        m_bUse = false;
    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine("DestroyBonus");
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerStay(Collider p_Collider)
    {
        if (p_Collider.GetComponent<CharacterBase>() == PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerCharBase && !m_bUse)
        {                                                   //0이면 e치트 1이면 q치트
            p_Collider.GetComponent<CharacterBase>().Cheat(GoldDungeonManager.instance.kcKeyCodeList[Random.Range(0,2)]);
            // The flag stops a second trigger call in the same frame from granting again, since
            // Destroy only takes effect at the end of the frame.
            m_bUse = true;
            Destroy(gameObject);
        }
    }

    IEnumerator DestroyBonus()
    {
        yield return new WaitForSeconds(10f);
        Destroy(gameObject);
    }
}
