/*
 * Shows the local player's gold, coin, cash and rebirth stone counts in the in-game top bar. Awake
 * caches the four labels. Refresh updates the one label matching a reward type, and RefleshAll
 * updates all four.
 */
using UnityEngine;
using blame_messages;

public class UI_InGameTopInfo : BaseUIComponent
{
    private UILabel m_lbCurFloor;             // 현재 층        
    private UILabel m_lbCurGold;
    private UILabel m_lbCurCoin;
    private UILabel m_lbCurCash;
    private UILabel m_kRebirthStoneLabel = null;

    void Awake()
    {     
        m_lbCurGold = transform.FindChild("Bt_Gold/Label").GetComponent<UILabel>();
        m_lbCurCoin = transform.FindChild("Bt_Coin/Label").GetComponent<UILabel>();
        m_lbCurCash = transform.FindChild("Bt_Cash/Label").GetComponent<UILabel>();
        m_kRebirthStoneLabel = transform.FindChild("Bt_RBStone/Label").GetComponent<UILabel>();
    }

    public void RefleshAll()
    {
        Refresh(blame_messages.RewardType.REWARDTYPE_GOLD);
        Refresh(blame_messages.RewardType.REWARDTYPE_SUMMON_EGG_3_STAR);
        Refresh(blame_messages.RewardType.REWARDTYPE_CASH);
        Refresh(blame_messages.RewardType.REWARDTYPE_REBIRTH_STONE);
    }

    /// <summary>
    /// Values are formatted by UI_Menu.NumToUnitStr. Reward types without a case leave every label
    /// unchanged.
    /// </summary>
    public void Refresh(blame_messages.RewardType type)
    {
        switch (type)
        {
            case blame_messages.RewardType.REWARDTYPE_GOLD:
                m_lbCurGold.text = UI_Menu.NumToUnitStr(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold);
                break;

            // The three-star summon egg type drives the coin label, read from the player's coin
            // count.
            case blame_messages.RewardType.REWARDTYPE_SUMMON_EGG_3_STAR:
                m_lbCurCoin.text = UI_Menu.NumToUnitStr(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].coin);
                break;

            case blame_messages.RewardType.REWARDTYPE_CASH:
                // Cash is read from the user manager rather than from the player info.
                m_lbCurCash.text = UI_Menu.NumToUnitStr(UserManager.instance.cash);
                break;
            case blame_messages.RewardType.REWARDTYPE_REBIRTH_STONE:
                m_kRebirthStoneLabel.text = UI_Menu.NumToUnitStr(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].RebirthStone);
                break;
        }
    }
}
