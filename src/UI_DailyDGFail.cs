/*
 * Shows the failure popup for a daily dungeon. It displays the gold gained so far, read once in
 * Awake, and on exit it restores auto save, removes itself and sets InGameManager's exit mode.
 */
using UnityEngine;

public class UI_DailyDGFail : BaseUIComponent
{
    private UILabel m_LbGainGold;

    void Awake()
    {
        UIButton Bt_Exit = transform.FindChild("Panel/Bt_Exit").GetComponent<UIButton>();
        EventDelegate.Set( Bt_Exit.onClick , delegate() { this.ClickExit(); } );

        m_LbGainGold = transform.FindChild("Panel/RewardPopup/Lb_RewardTxt").GetComponent<UILabel>();
        m_LbGainGold.text = string.Format(CDataManager.m_LocalText["rebirth_reward_0"], UI_Menu.NumToUnitStr(InGameManager.instance.m_TotalGainGold));
    }

    private void ClickExit()
    {
        InGameManager.instance.SetAutoSave(true);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DailyDGFail);
	    InGameManager.instance.SetExitMode();
    }
}
