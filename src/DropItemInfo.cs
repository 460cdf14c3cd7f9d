/*
 * Turns a reward into drop data and spawns the visible drop in the world. Three constructors fill
 * the fields from different sources: a server reward record, a reward type with a world position,
 * or an existing ItemData. Only the position-based constructor spawns anything. It clones a
 * coin-style prefab three times, giving each clone its own random yaw from a shared angle pool,
 * then attaches and plays one drop animation on all of them. The property getters only expose the
 * fields set by whichever constructor ran.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropItemInfo{
    const int DROP_GOODS_NUM_MIN = 5;
    const int DROP_GOODS_NUM_MAX = 11;
    uint m_unNpcIndex;
    blame_messages.DropType m_eDropType;
    uint m_unValue;
    UIAtlas m_atlas;
    string m_strSpriteName;
    string m_strItemName = string.Empty;
    /// <summary>
    /// Twelve yaw angles, 30 to 360 degrees in 30-degree steps. They are copied into m_RandDirList
    /// so that clones can draw angles without repeats.
    /// </summary>
    int[] m_dirDropObj = new int[12]{30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330, 360};
    /// <summary>
    /// Pool of angles still available; each spawned clone removes the entry it took.
    /// </summary>
    List<int> m_RandDirList = new List<int>();
    public ItemData.eGRADE m_Grade = ItemData.eGRADE.NONE;

    public eREWARD_TYPE m_DropRewardType;

    List<AniMoveDrop> m_MoveDrop = new List<AniMoveDrop>();

    public List<GameObject> m_dGold = new List<GameObject>();
    public List<Animation> m_aniGold = new List<Animation>();
    public GameObject m_dJewel;
    public enum ANITYPE { TYPE1 = 0, TYPE2}
    public Animation m_aniItem;

    /// <summary>
    /// Gold uses a fixed atlas and sprite, and Item resolves visuals through ItemData generated
    /// from m_unValue. Any other DropType leaves atlas and sprite null and the name empty.
    /// </summary>
    public DropItemInfo(blame_messages.InDungeonRewardInfo inDungeonRewardInfo)  {
        m_unNpcIndex = (uint)inDungeonRewardInfo.npc_index;
        m_eDropType = inDungeonRewardInfo.type;        
        m_unValue = (uint)inDungeonRewardInfo.value;  

        switch(m_eDropType) {
            case blame_messages.DropType.Gold:
                string strAtlasName = "DROP_ITEM_A";
                m_atlas = ResourceManager.instance.GetAtlas(strAtlasName);
                m_strSpriteName = "ico_gold";
                m_strItemName = "골드";
                break;
            case blame_messages.DropType.Item:
                ItemData itemData = ItemManager.instance.GenerateItem(m_unValue);
                strAtlasName = itemData.AtlasName;
                m_atlas = ResourceManager.instance.GetAtlas(strAtlasName);
                m_strSpriteName = itemData.SpriteName;
                m_strItemName = itemData.ItemNameId;
                break;
        }
    }

    
    /// <summary>
    /// GOLD, COIN and CASH each pick their matching NpcManager prefab. Any other reward type spawns
    /// nothing and only sets m_DropRewardType.
    /// </summary>
    public DropItemInfo(eREWARD_TYPE type, Vector3 pos, uint itemCode = 0, double goldVal = 0) {
        int randCount = 0;

        m_DropRewardType = type;

        switch(type) {
            case eREWARD_TYPE.GOLD:
                SetDropGoods(pos, NpcManager.instance.m_DropGoldObj, goldVal);
                break;
            case eREWARD_TYPE.COIN:
                SetDropGoods(pos, NpcManager.instance.m_DropCoinObj, goldVal);
                break;
            case eREWARD_TYPE.CASH:
                SetDropGoods(pos, NpcManager.instance.m_DropCashObj, goldVal);
                break;
        }   
    }

    /// <summary>
    /// Takes visuals and grade from an existing item. NPC index, drop type and value keep their
    /// defaults of zero.
    /// </summary>
    public DropItemInfo(ItemData itemData, eREWARD_TYPE type) {
        string strAtlasName = itemData.AtlasName;
        m_Grade = itemData.Grade;
        m_atlas = ResourceManager.instance.GetAtlas(strAtlasName);
        m_strSpriteName = itemData.SpriteName;
        m_strItemName = itemData.ItemNameId;
        m_DropRewardType = type;
    }
    public uint unNpcIndex {
        get {
            return m_unNpcIndex;
        }
    }
    public blame_messages.DropType eDropType {
        get {
            return m_eDropType;
        }
    }
    public uint nValue {
        get {
            return m_unValue;
        }
    }
    public UIAtlas atlas {
        get {
            return m_atlas;
        }
    }
    public string strSpriteName {
        get {
            return m_strSpriteName;
        }
    }
    public string strItemName {
        get {
            return m_strItemName;
        }
    }    

    /// <summary>
    /// Leaves both lists null without destroying the clones. Anything that later adds to or reads
    /// m_dGold or m_aniGold on this instance would hit null.
    /// </summary>
    public void ClearDropList() {
        m_dGold.Clear();
        m_dGold = null;
        m_aniGold.Clear();
        m_aniGold = null;
    }
    /// <summary>
    /// Spawns a single clone with a random yaw from the pool, loads the clip at path under the
    /// given name, and plays it.
    /// </summary>
    void SetDropPrefabObj_Item(GameObject dropObj, Vector3 pos, string path, string name) {
        int randCount = 0;
        int cnt = 0;
        for(cnt = 0; cnt < m_dirDropObj.Length; cnt++) {
            m_RandDirList.Add(m_dirDropObj[cnt]);
        }
            
        GameObject cloneObj = Object.Instantiate(dropObj);
        // Integer Random.Range excludes its maximum, so a pool of 12 yields an index from 0 to 11.
        // Removing that entry afterwards keeps the angle from being reused.
        randCount = Random.Range(0, m_RandDirList.Count);
        cloneObj.transform.eulerAngles = new Vector3(0.0f, m_RandDirList[randCount], 0.0f);
        cloneObj.transform.position = pos;
        m_RandDirList.RemoveAt(randCount);

        cloneObj.SetActive(true);       

        m_aniItem = cloneObj.GetComponent<Animation>();                
        m_aniItem.AddClip(ObteVex.KSResource.AssetBundleInstantiate<AnimationClip>(path, true), name);
        m_aniItem.Play(name, PlayMode.StopAll);
    }
    void SetDropGoods(Vector3 pos, GameObject dropObj, double goldVal = 0) {   
        // Three clones consume three of the pooled angles, so a 12-entry pool leaves 9.
        int loopCnt = 3;     
        int randCount = 0;
        int cnt = 0;
        for(cnt = 0; cnt < m_dirDropObj.Length; cnt++) {
            m_RandDirList.Add(m_dirDropObj[cnt]);
        }
            
        
        //* Capsule을 흔든돈을 랜덤으로 생성한다.
        for(int i = 0; i < loopCnt; i++) {            
            GameObject cloneObj = Object.Instantiate(dropObj);
            randCount = Random.Range(0, m_RandDirList.Count);
            cloneObj.transform.eulerAngles = new Vector3(0.0f, m_RandDirList[randCount], 0.0f);
            cloneObj.transform.position = pos;
            m_RandDirList.RemoveAt(randCount);

            cloneObj.SetActive(true);

            Animation aniGold = cloneObj.GetComponent<Animation>();
            // m_dGold, m_aniGold and m_MoveDrop are filled in the same order, so index i refers to
            // the same clone in all three lists.
            m_dGold.Add(cloneObj);
            m_aniGold.Add(aniGold);

            AniMoveDrop moveDrop = cloneObj.GetComponent<AniMoveDrop>();
            m_MoveDrop.Add(moveDrop);
        }
        for(int i = 0; i < m_aniGold.Count; i++) {
            m_aniGold[i].AddClip(ObteVex.KSResource.AssetBundleInstantiate<AnimationClip>("Drop/Animation/DropT1", true), "DropT1");
            
            //돈으로 다 생성했다. 첫번째 돈에 닿았을때만 값을 추가해준다.
            if(i == 0) {
                // Only the first clone gets the callback, so touching the coins reports goldVal
                // once instead of three times.
                m_MoveDrop[i].Init(delegate() {
                    // Shows the amount on the local player's character through MYPLAYER_INDEX.
                    PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.ShowDropGold(goldVal);
                });
            }
        }
        
        // Playing starts only after every clip is attached; StopAll halts any animation already
        // running on each clone.
        for(int i = 0; i < m_aniGold.Count; i++) {
            m_aniGold[i].Play("DropT1", PlayMode.StopAll);
        }
    }
}
