/*
 * Versus screen that wires a start button and a refresh button in Awake. Start switches the game
 * into non-sync PvP on the current raid dungeon's map and hands control to the lobby and the
 * contents flow. Refresh only shows a notice popup.
 */
using UnityEngine;

public class UI_PvpVS : BaseScene {

    // Use this for initialization
    void Awake() {
        // UIButton <- Start
        UIButton btnStart = transform.FindChild("Btn_Start").GetComponent<UIButton>();
        EventDelegate.Set(btnStart.onClick, delegate () { ClickStart(); });

        // UIButton <- Refresh
        UIButton btnRefresh = transform.FindChild("Btn_Refresh").GetComponent<UIButton>();
        EventDelegate.Set(btnRefresh.onClick, delegate () { ClickRefresh(); });
    }

    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    #region Button Function
    /// <summary>
    /// 시작버튼 누를 시
    /// </summary>
    void ClickStart() {
		// Clears the floor first, then records the dungeon map as the last played map so the
		// contents flow loads it.
		InGameManager.instance.CleanUpFloor (true);

		int dungeonID = RaidManager.instance.dungeonID;
		MapManager.instance.LastPlayMapData = MapManager.instance.GetMapDataByStageIndex (dungeonID);
        // The PvP mode is set in both SceneManager and RaidManager. UI_PvpSpeedChange reads the
        // SceneManager value.
        SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eNONSYNC_PVP);
		RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONSYNC_PVP;
		InGameManager.instance.m_fadeOutStep = 0;
		// The lobby jump comes before the main-flow change to contents.
		SceneManager.instance.GoDirectToMyLobby ();
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    void ClickRefresh()
    {
        // Fixed notice with the localized ok text. The null callback means nothing runs when the
        // popup closes.
        PopupManager.instance.ShowPopupOneButton("대전상대 다시찾기는 \n준비중입니다.", CDataManager.m_LocalText["ok"], null, false);
    }
    #endregion
}
