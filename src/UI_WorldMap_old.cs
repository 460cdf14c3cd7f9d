/*
 * An older world map scene. On Awake it shows the top info bar, sends the scene manager straight
 * to the player's lobby and sets the title label. Init wires the quest-change, enter and village
 * buttons through SetBaseButton; only the quest-change handler has a body, which opens the quest
 * book. SetStageInfo fills a stage info popup with a name and sprite read from the map data table,
 * resolving the stage through CDataManager.dyMapDataSequenceIndex. It then moves the popup to an
 * anchor that GetStageInfoPosition picks from the stage's theme index.
 */
using UnityEngine;

public class UI_WorldMap_old : BaseScene
{
    //----------------------------------------------------------------------------------------------
    void Awake()
    {
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
		SceneManager.instance.GoDirectToMyLobby();
        UILabel worldTitle = base.transform.Find("Title/Lb_Title").GetComponent<UILabel>();
        worldTitle.text = "베오플레임";
    }
    //--------------------------------------------------------------------------------------------
    void Init(ScenarioData scenarioData)
    {
        SetBaseButton();
    }
    //----------------------------------------------------------------------------------------------
    void SetStageInfo(int nStageIndex)
    {
        UnityEngine.GameObject goInfoPopup = transform.Find("StageInfo").gameObject;

        UILabel lbStageName = goInfoPopup.transform.Find("Lb_StageName").GetComponent<UILabel>();
        // The stage index is first mapped through dyMapDataSequenceIndex, and that result is the
        // key for both the stage name and the sprite file name.
        lbStageName.text = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)nStageIndex]);

        lbStageName = goInfoPopup.transform.Find("Quest/Lb_SuccessCondition").GetComponent<UILabel>();

        UISprite spStageImage = goInfoPopup.transform.Find("Sp_StageImage").GetComponent<UISprite>();
        spStageImage.spriteName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME(CDataManager.dyMapDataSequenceIndex[(uint)nStageIndex]);

        // Copies the anchor's world position, so the popup appears at the spot matching the
        // stage's theme on the shore background.
        goInfoPopup.transform.position = GetStageInfoPosition(nStageIndex).position;
    }
    //----------------------------------------------------------------------------------------------
    Transform GetStageInfoPosition(int nStageIndex)
    {
        // Anchor names count from zero while theme indices count from one: theme 1 resolves
        // Position0 and theme 3 resolves Position2. Find returns null when no such child exists.
        return base.transform.Find("BackGround/Sp_Shore/PositionGroup/Position" + (CExcelData_MAP_DATA.instance.MAP_DATABASE_GetTHEME_INDEX(CDataManager.dyMapDataSequenceIndex[(uint)nStageIndex]) - 1).ToString());
    }
    //------------------------------------------------------------------------------------
    void SetBaseButton()
    {
        UIButton button = base.transform.Find("Button/QuestButton/Bt_ChangeMission").GetComponent<UIButton>();
        // EventDelegate.Set replaces any earlier handlers, so calling Init again does not stack
        // callbacks.
        EventDelegate.Set(button.onClick, ChangeQuest);

        button = base.transform.Find("Button/QuestButton/Bt_Enter").GetComponent<UIButton>();
        EventDelegate.Set(button.onClick, Enter);

        button = base.transform.Find("Button/VillageButton/Bt_Village").GetComponent<UIButton>();
        EventDelegate.Set(button.onClick, BackToVillage);
    }
    //------------------------------------------------------------------------------------
    void ChangeQuest()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.QuestBook);
    }
    //------------------------------------------------------------------------------------
    void Enter()
    {
    }
    //----------------------------------------------------------------------------------------------
    void BackToVillage()
    {
    }
}
