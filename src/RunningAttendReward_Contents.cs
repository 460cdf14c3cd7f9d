/*
 * Drives one day slot of a running attendance reward panel, as well as the final reward slot.
 * Initialize stores the root transform and must come first. Regular slots then call
 * InitComponents, which with bGetRewardItem also binds the claim button, its label and its block
 * sprite. The final slot calls InitEndComponents instead. SetRewardData and SetEndRewardData each
 * fill the widgets found by their own init, and the button methods need the claim setup.
 */
using UnityEngine;

public class RunningAttendReward_Contents
{
	public Transform m_Transform                = null;

	public GameObject m_GameObjectReward 		= null;

    UISprite m_SpRewardItem 					= null;
	GameObject m_GameObjectComplete 			= null;

    UILabel m_LbDay 							= null;
	
	UILabel m_LbRewardItemInfo 					= null;
	UIButton m_BtGetRewardItem 					= null;
	UILabel m_LbGetRewardItemButton				= null;
	UISprite m_BtGetRewardItemBlock 			= null;
	
	string m_GetRewardItemName 					= null;
	
	UILabel m_LbEndRewardEnventName 			= null;
	UILabel m_LbEndRewardItemName 				= null;


    public void Initialize(Transform kTransform)
    {
        m_Transform                             = kTransform;
        m_GameObjectReward                      = m_Transform.gameObject;
    }
	
	public void InitComponents(int nIndex, bool bGetRewardItem, EventDelegate.Callback callBack)
	{
        m_SpRewardItem                          = m_Transform.FindChild("Sp_BackBox/Sp_Item").GetComponent<UISprite>();
        m_GameObjectComplete                    = m_Transform.FindChild("Sp_BackBox/Sp_Complete").gameObject;
		
        m_LbDay                                 = m_Transform.FindChild("Lb_Day").GetComponent<UILabel>();
        m_LbRewardItemInfo                      = m_Transform.FindChild("Lb_RewardItemInfo").GetComponent<UILabel>();

        if (bGetRewardItem)
        {
            // EventDelegate.Set replaces any handlers already on onClick with callBack.
            m_BtGetRewardItem                   = m_Transform.FindChild("Bt_Reward/Bt_RewarButton").GetComponent<UIButton>();
            EventDelegate.Set(m_BtGetRewardItem.onClick, callBack);

            m_LbGetRewardItemButton             = m_Transform.FindChild("Bt_Reward/Lb_AttendReward").GetComponent<UILabel>();
            m_BtGetRewardItemBlock              = m_Transform.FindChild("Bt_Reward/Bt_RewarButton_Block").GetComponent<UISprite>();
        }
	}
	
	public void InitEndComponents()
	{
        m_SpRewardItem                          = m_Transform.FindChild("Sp_BackBox/Sp_Item").GetComponent<UISprite>();
        m_GameObjectComplete                    = m_Transform.FindChild("Sp_BackBox/Sp_Complete").gameObject;
		
        // The final slot reads the title and item name labels instead of the day label.
        // SetRewardData writes m_LbDay, so it needs InitComponents.
        m_LbEndRewardEnventName                 = m_Transform.FindChild("Lb_RewardTitle").GetComponent<UILabel>();
        m_LbEndRewardItemName                   = m_Transform.FindChild("Lb_RewardItemName").GetComponent<UILabel>();
        m_LbRewardItemInfo                      = m_Transform.FindChild("Lb_RewardItemInfo").GetComponent<UILabel>();
	}
	
	public void SetConfirmAttendComplete()
	{
		GameObjectActive(m_GameObjectComplete, true);
		SetLabelGetRewardItem(true);
	}
	
	public void SetRewardData(EventRewardData eventRewardData, bool bRewardComplet, bool bGetRewardItem, RunningAttendReward_Contents RewardContents)
	{
        m_LbDay.text                            = string.Format("{0} {1}", eventRewardData.Accrue_Day, CDataManager.m_LocalText["Day"]);
		m_LbRewardItemInfo.text                 = string.Format("{0}", eventRewardData.Reward_Quantity);
		m_SpRewardItem.spriteName               = eventRewardData.SpriteName;
		
		GameObjectActive(m_GameObjectComplete, bRewardComplet);
		
		if (bGetRewardItem)
		{
			// The slot is moved onto RewardContents' position, and the second assignment below
			// repeats the same move.
			m_Transform.position 					= RewardContents.m_Transform.position;
			// SetLabelGetRewardItem replaces this text straight away with either the completed
			// text or the attend text.
			m_LbGetRewardItemButton.text 			= string.Format("{0}", CDataManager.m_LocalText["Attend"]);
			SetLabelGetRewardItem(bRewardComplet);
			m_Transform.position 					= RewardContents.m_Transform.position;
		}
	}

	public void SetEndRewardData(EventRewardData eventRewardData)
	{
		m_LbRewardItemInfo.text 					= string.Format("{0}", eventRewardData.Reward_Quantity);
	
		// The title always uses the 7DayAttend local text, whatever the row contains, and the day
		// label is not touched.
		m_LbEndRewardEnventName.text 				= string.Format("{0}", CDataManager.m_LocalText["7DayAttend"]);
		m_LbEndRewardItemName.text 					= string.Format("{0}", eventRewardData.Reward_Name);
		
		m_SpRewardItem.spriteName 					= eventRewardData.SpriteName;
	}
	
	public void SetActive_Complet(bool bRewardComplet)
	{
		GameObjectActive(m_GameObjectComplete, bRewardComplet);
	}

	public void SetLabelGetRewardItem(bool bRewardComplet)
	{
		// A completed reward shows the completed text and activates the block sprite over the
		// button. Otherwise the attend text shows and the block sprite is hidden.
		if (bRewardComplet)
		{
			m_LbGetRewardItemButton.text       		= string.Format("{0}", CDataManager.m_LocalText["AttendCompleted"]);
		}
		else
		{
			m_LbGetRewardItemButton.text       		= string.Format("{0}", CDataManager.m_LocalText["Attend"]);
		}
		
		Set_GetRewardButton_Block(bRewardComplet);
	}
	
	public void Set_GetRewardButton_Block(bool bActive)
	{
        GameObjectActive(m_BtGetRewardItemBlock.gameObject, bActive);
	}
	
	/// <summary>
	/// SetActive is called only when the state changes.
	/// </summary>
	private void GameObjectActive(GameObject goTarget, bool bActive)
	{
		if (goTarget.activeSelf != bActive)
		{
			goTarget.SetActive(bActive);
		}
	}
}
