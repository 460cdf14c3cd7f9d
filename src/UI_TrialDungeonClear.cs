/*
 * Builds the trial dungeon clear screen from the server's ClearTrialDungeonRepl reply. Init
 * removes the in-game HUD and turns the reply's item ids, material index and wallet entry into
 * ItemData objects plus a reward type and amount. It then fills the name, item, floor, currency
 * and time panels, wires the two exit buttons, and starts coroutines that reveal the banner and
 * settle the time and currency labels. The exit handlers pass control to SceneManager and
 * LoadingManager, which leave the dungeon scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using blame_messages;

public class UI_TrialDungeonClear : BaseUIComponent {

    /// <summary>
    /// Rebuilt on every Init from the reply's item ids plus the optional material; InitContents
    /// reads it by index.
    /// </summary>
    private List<ItemData> m_getItems;

    private ItemData m_GetItem;
    /// <summary>
    /// Written only when the reply carries a wallet. It decides which of the gold and cash panels
    /// is shown, and m_Value is the amount shown there.
    /// </summary>
    private RewardType m_Type;
    private long m_Value;

    public void Init(ClearTrialDungeonRepl msg)
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameButtons);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DPad);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo);
        // CameraViewChange is hidden rather than deleted, and only when it exists, so a missing
        // component does not throw.
        if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CameraViewChange) != null)
            SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CameraViewChange).gameObject.SetActive(false);

        m_getItems = new List<ItemData>();
        if (msg.getitems != null)
        {
            for (int i = 0; i < msg.getitems.Count; ++i)
            {
                m_getItems.Add(ItemManager.instance.GenerateItem((uint)msg.getitems[i].id));
            }
        }

        if (msg.getmaterial != null)
        {
            m_getItems.Add(ItemManager.instance.GenerateItem((uint)msg.getmaterial.material_index));
        }

        if (msg.wallet != null)
        {
            m_Type = msg.wallet.type;
            m_Value = msg.wallet.value;
        }

        PlayerInfo playerInfo = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];
        UILabel lbName = transform.Find("UI_Info/UI_Name/Lb_Value").GetComponent<UILabel>();
        // NGUI color tags show the level in one color and the name in another, each closed by [-].
        lbName.text = string.Format("[ffb350]Lv {0} [-] [fff7bf] {1} [-]", playerInfo.level, playerInfo.strName);

        Transform ItemsTransform = base.transform.FindChild("UI_Info/UI_Items");
        UISprite ItemIcon = ItemsTransform.FindChild("Sp_Icon").GetComponent<UISprite>();
        UILabel ItemName = ItemsTransform.FindChild("Lb_Value").GetComponent<UILabel>();
        // The items panel starts hidden and is shown only when at least one item or material was
        // received.
        ItemsTransform.gameObject.SetActive(false);
        if (m_getItems != null)
        {
            if (m_getItems.Count > 0)
            {
                ItemsTransform.gameObject.SetActive(true);
            }

            for (int i = 0; i < m_getItems.Count; ++i)
            {
                ItemIcon.atlas = ResourceManager.instance.GetAtlas(m_getItems[i].AtlasName);
                ItemIcon.spriteName = m_getItems[i].SpriteName;
                ItemName.text = m_getItems[i].ItemNameId;
            }
        }
        
        Transform TowerLevelTransform = base.transform.Find("UI_Info/UI_TrialValue");
        UILabel lbTowerValue = TowerLevelTransform.Find("Lb_Value").GetComponent<UILabel>();
        TowerLevelTransform.gameObject.SetActive(false);
        if (TrialDungeonManager.instance.curTrialDungeonIdx < 36000 + TrialDungeonManager.instance.m_LastFloor)
        {
            TowerLevelTransform.gameObject.SetActive(true);
        }

        Transform GoldTransform = base.transform.Find("UI_Info/UI_Gold");
        UILabel lbGoldValue = base.transform.Find("UI_Info/UI_Gold/Lb_Value").GetComponent<UILabel>();
        GoldTransform.gameObject.SetActive(false);
        // At most one of the gold and cash panels can show, because both test the single m_Type.
        if (m_Type == RewardType.RewardType_GOLD)
        {
            GoldTransform.gameObject.SetActive(true);
            StartCoroutine(StartGoodsAni(lbGoldValue, m_Value));
        }

        Transform CashTransform = base.transform.Find("UI_Info/UI_Cash");
        UILabel lbCashValue = base.transform.Find("UI_Info/UI_Cash/Lb_Value").GetComponent<UILabel>();
        CashTransform.gameObject.SetActive(false);
        if (m_Type == RewardType.RewardType_CASH)
        {
            CashTransform.gameObject.SetActive(true);
            StartCoroutine(StartGoodsAni(lbCashValue, m_Value));
        }

        UILabel lbTime = base.transform.Find("UI_Info/UI_Time/Lb_Value").GetComponent<UILabel>();
        // The elapsed time comes from InGameManager rather than from the reply, and the int cast
        // truncates it to whole seconds.
        StartCoroutine(StartTimeAni(lbTime, (int)InGameManager.instance.m_TrialDungeonPTime));

        UIButton btGoVillage = base.transform.Find("UI_Buttons/Bt_GoVillage").GetComponent<UIButton>();
        EventDelegate.Set(btGoVillage.onClick, () =>
        {
            ClickGoVillage();
        });

        UIButton btGoLobby = base.transform.Find("UI_Buttons/Bt_GoLobby").GetComponent<UIButton>();
        EventDelegate.Set(btGoLobby.onClick, () =>
        {
            ClickGoLobby();
        });

        // All three banner images are hidden here so StartAni can reveal them in sequence.
        GameObject goDeco0 = base.transform.Find("UI_Top/UI_Image/Sp_Deco0").gameObject;
        goDeco0.SetActive(false);
        GameObject goDeco1 = base.transform.Find("UI_Top/UI_Image/Sp_Deco1").gameObject;
        goDeco1.SetActive(false);
        GameObject goClear = base.transform.Find("UI_Top/UI_Image/Sp_StageClear").gameObject;
        goClear.SetActive(false);

        StartCoroutine(StartAni(goDeco0, goDeco1, goClear));
    }
	
    void InitContents(GameObject go, int nWrapIndex, int count)
    {
        // count indexes m_getItems and must be in 0..Count-1. Every call adds a new
        // UI_StageClearContent to go.
        go.AddComponent<UI_StageClearContent>().Init(m_getItems[count]);
    }

    private void ClickGoVillage()
    {
        // Goes straight to the player's own lobby with no game mode set, then switches the main
        // flow so LoadingManager carries out the move.
        SceneManager.instance.GoDirectToMyLobby();
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    private void ClickGoLobby()
    {
        // Pushing MyLobby first leaves TrialTowerLobby on top of the rebuilt scene stack, with
        // MyLobby beneath it.
        Stack<SceneManager.eSCENE_STATE> scene_state = new Stack<SceneManager.eSCENE_STATE>();
        scene_state.Push(SceneManager.eSCENE_STATE.MyLobby);
        scene_state.Push(SceneManager.eSCENE_STATE.TrialTowerLobby);

        SceneManager.instance.ResetSceneStack(scene_state);

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    private IEnumerator StartAni(GameObject goDeco0, GameObject goDeco1, GameObject goClear)
    {
        // The decorations appear at once and the clear banner 0.2 s later.
        goDeco0.SetActive(true);
        goDeco1.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        goClear.SetActive(true);

        yield return new WaitForSeconds(0.2f);
    }

    private IEnumerator StartTimeAni(UILabel lbTime, int nTime)
    {
        // Shows 100 random mm:ss readings about 0.01 s apart (at least one frame each), then the
        // real time.
        for (int i = 0; i < 100; ++i)
        {
            int n10Minute = Random.Range(0,10);
            int n1Minute = Random.Range(0,10);
            int n10Second = Random.Range(0, 10);
            int n1Second = Random.Range(0, 10);
            lbTime.text = string.Format("{0}{1}:{2}{3}", n10Minute, n1Minute, n10Second, n1Second);

            yield return new WaitForSeconds(0.01f);
        }

        // TimeSpan formats as hh:mm:ss and Substring(3) drops the hours: 125 seconds gives
        // "00:02:05", shown as "02:05".
        lbTime.text = System.TimeSpan.FromSeconds(nTime).ToString().Substring(3);

    }

    
    /// <summary>
    /// Waits through 100 short delays without touching the label, then writes the final amount.
    /// </summary>
    private IEnumerator StartGoodsAni(UILabel lbGoods, long nCount)
    {
        for (int i = 0; i < 100; ++i)
        {

            yield return new WaitForSeconds(0.01f);
        }

        lbGoods.text = nCount.ToString();

    }
}
