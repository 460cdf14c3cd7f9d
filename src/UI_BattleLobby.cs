/*
 * Battle lobby showing three entry slots out of a ring of six modes, each a sprite plus a click
 * action that sends a network request or switches scene state. The left and right buttons rotate
 * the m_datas list by one, and SetSlots rebinds the three slots to its first three entries, so the
 * list order alone is the carousel state.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_BattleLobby : BaseScene
{
    private class Data
    {
        public string m_strSprite = string.Empty;
        public EventDelegate.Callback m_callback;

        public Data(string strSprite, EventDelegate.Callback callback)
        {
            m_strSprite = strSprite;
            m_callback = callback;
        }
    }

    private class Slot
    {
        public UISprite m_sprite;
        public UIButton m_bt;

        public Slot(UISprite sp, UIButton bt)
        {
            m_sprite = sp;
            m_bt = bt;
        }
    }

    /// <summary>
    /// Order matters: the first three entries are shown at start, and SetSlots reads indexes 0 to
    /// 2, so the list must hold at least three.
    /// </summary>
    private List<Data> m_datas = new List<Data>()
    {
        new Data("img_war_1vs1", delegate()
        {
            NetworkManager.instance.networkSender.SendPvpInfo();
        }),

        new Data("img_war_scuffle", delegate()
        {
            NetworkManager.instance.networkSender.SendFreeFightInfo();
        }),

        new Data("img_war_gold", delegate()
        {
            SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.GoldDungeonLobby);
        }),

        new Data("img_war_daydungeon", delegate()
        {
            DayOfTheWeekDungeonManager.instance.LobbyDungeonJoin();
        }),

        new Data("img_war_raid4", delegate()
        {
            // NPC 툴 시작
            Debug.Log("NpcToolStart");
            // Starts an offline in-game session in NPC test-tool mode on the map picked by
            // NpcTestToolManager.nMapIndex, resolving that map's stage file name through the map
            // sequence table before switching the main flow.
            SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);
            NpcManager.instance.ClearLists();
            SpawnDataManager.instance.EventTriggerIndex = NpcTestToolManager.instance.nMapIndex;
            MapManager.instance.m_strSceneMapName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)NpcTestToolManager.instance.nMapIndex]);
            InGameManager.instance.m_bOffLine = true;
            SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eNPC_TEST_TOOL);
            LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
        }),

        new Data("img_war_tower", delegate()
        {
            SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.TrialTowerLobby);
        }),
    };

    private List<Slot> m_slots = new List<Slot>();

    private void Awake()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

        UIButton btLeft = transform.Find("ButtonGroup/Bt_Left").GetComponent<UIButton>();
        EventDelegate.Set(btLeft.onClick, delegate()
        {
            ClickLeft();
        });

        UIButton btRight = transform.Find("ButtonGroup/Bt_Right").GetComponent<UIButton>();
        EventDelegate.Set(btRight.onClick, delegate()
        {
            ClickRight();
        });

        for (int i = 0; i < 3; ++i)
        {
            UISprite sp = transform.Find("SlotGroup/Slot" + i + "/Sprite").GetComponent<UISprite>();
            UIButton bt = transform.Find("SlotGroup/Slot" + i + "/Bt_Enter").GetComponent<UIButton>();

            Slot slot = new Slot(sp, bt);
            m_slots.Add(slot);
        }

        SetSlots();
    }

    private void SetSlots()
    {
        for (int i = 0; i < 3; ++i)
        {
            m_slots[i].m_sprite.spriteName = m_datas[i].m_strSprite;
            // Set replaces the button's previous callbacks, so after a rotation the old mode's
            // action no longer fires from this slot.
            EventDelegate.Set(m_slots[i].m_bt.onClick, m_datas[i].m_callback);
        }
    }

    private void ClickLeft()
    {
        // Moves the last entry to the front: from 1vs1, scuffle, gold the slots then show tower,
        // 1vs1, scuffle.
        Data data = m_datas[m_datas.Count - 1];
        m_datas.Remove(data);
        m_datas.Insert(0, data);

        SetSlots();
    }

    private void ClickRight()
    {
        // Moves the first entry to the end, so the slots shift from 1vs1, scuffle, gold to
        // scuffle, gold, daydungeon.
        Data data = m_datas[0];
        m_datas.Remove(data);
        m_datas.Insert(m_datas.Count, data);

        SetSlots();
    }
}
