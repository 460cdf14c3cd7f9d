/*
 * Drives one day slot of a daily attendance reward panel built from NGUI widgets. Initialize
 * stores the slot's root transform, and InitComponents must come after it because every child
 * lookup is relative to that root. Passing bGetRewardItem true also wires the claim button, its
 * tween and its collider, and binds the click callback. SetRewardData then fills the labels and
 * sprite from an EventRewardData row and, for the claim slot, resizes it and moves it onto another
 * slot. The other methods toggle the complete marker, the claim button and its fade, and those
 * that touch the button need the claim setup.
 */
using UnityEngine;

public class AdayAttendReward_Contents
{
	public Transform m_Transform                = null;

	public GameObject m_GameObjectReward 		= null;
	public UISprite m_SpRewardItem 				= null;

    GameObject m_GameObjectComplete             = null;

    UILabel m_LbDay 							= null;
	
	UILabel m_LbRewardItemInfo 					= null;
	
	UIButton m_BtGetRewardItem 					= null;
	UISprite m_SpRewardBox                      = null;

    UISprite m_SpSelectRewardButton             = null;
    TweenAlpha m_TwAlphaGetReward               = null;
    BoxCollider m_GetRewardCollider             = null;

	string m_GetRewardItemName 					= null;
	
	UILabel m_LbEndRewardEnventName 			= null;
	UILabel m_LbEndRewardItemName 				= null;


    public void Initialize(Transform kTransform)
    {
        m_Transform                             = kTransform;
        m_GameObjectReward                      = m_Transform.gameObject;
    }
	
	/// <summary>
	/// Child paths are fixed strings, so a missing child makes FindChild return null and the
	/// following GetComponent call throws. The button sprite, UIButton, TweenAlpha and BoxCollider
	/// are all read from the same Bt_GetReward object. EventDelegate.Set replaces any earlier
	/// onClick handlers with callBack.
	/// </summary>
	public void InitComponents(int nIndex, bool bGetRewardItem, EventDelegate.Callback callBack)
	{
        m_SpRewardItem                          = m_Transform.FindChild("Sp_BackBox/Sp_Item").GetComponent<UISprite>();
        m_GameObjectComplete                    = m_Transform.FindChild("Sp_BackBox/Sp_Complete").gameObject;

        m_LbDay                                 = m_Transform.FindChild("Lb_Day").GetComponent<UILabel>();
        m_LbRewardItemInfo                      = m_Transform.FindChild("Lb_ItemInfo").GetComponent<UILabel>();
		
		m_SpRewardBox                           = m_Transform.FindChild("Sp_BackBox").GetComponent<UISprite>();

        if (bGetRewardItem)
        {
            m_SpSelectRewardButton              = m_Transform.FindChild("Bt_GetReward").GetComponent<UISprite>();
            m_BtGetRewardItem                   = m_SpSelectRewardButton.transform.GetComponent<UIButton>();
            m_TwAlphaGetReward                  = m_SpSelectRewardButton.transform.GetComponent<TweenAlpha>();
            m_GetRewardCollider                 = m_SpSelectRewardButton.transform.GetComponent<BoxCollider>();
            EventDelegate.Set(m_BtGetRewardItem.onClick, callBack);
        }
	}

    public void SetComplete(bool bActive)
    {
        if (m_GameObjectComplete.activeSelf != bActive)
        {
            m_GameObjectComplete.SetActive(bActive);
        }
    }

    public void SetRewardData(EventRewardData eventRewardData, bool bRewardComplet, bool bGetRewardItem, AdayAttendReward_Contents aDayContent)
	{
        m_LbDay.text                            = string.Format("{0} {1}", eventRewardData.Accrue_Day, CDataManager.m_LocalText["Day"]);
		m_LbRewardItemInfo.text                 = string.Format("{0}", eventRewardData.Reward_Quantity);
		m_SpRewardItem.spriteName               = eventRewardData.SpriteName;
		
		GameObjectActive(m_GameObjectComplete, bRewardComplet);

        if (bGetRewardItem)
        {
            // The label position and the box size are read before the box is widened. The collider
            // therefore keeps the original width and height, while the sprite and the button take
            // aDayContent's width.
            Vector3 v3LbDayPos                      = m_LbDay.transform.position;
            Vector2 v2RewardBoxScale                = new Vector2(m_SpRewardBox.width, m_SpRewardBox.height);

            float fCaller_PosX                      = m_Transform.position.x;
            bool bTweenColorActive                  = false;

            m_SpRewardBox.width 					= aDayContent.m_SpRewardBox.width;
            m_SpSelectRewardButton.width                    = aDayContent.m_SpRewardBox.width;
            m_GetRewardCollider.size                = v2RewardBoxScale;
            // The label's x moves left by half the new width minus 10, so a width of 200 moves it
            // left by 90. This position was read before the root moves, so writing it back
            // afterwards keeps the label at that world position whatever the new root position is.
            v3LbDayPos.x 							-= m_SpRewardBox.width/2 - 10f;
            m_Transform.position 					= aDayContent.m_Transform.position;
            m_LbDay.transform.position              = v3LbDayPos;

            // The claim button is shown only while the reward is not yet complete.
            if (bRewardComplet)
            {
                bTweenColorActive                   = false;
            }
            else
            {
                bTweenColorActive                   = true;
            }
            SetGetRewardAttendActive(bTweenColorActive);
        }
	}

    public void SetGetRewardAttendActive(bool bActive)
    {
        GameObjectActive(m_SpSelectRewardButton.gameObject, bActive);
    }


    public void SetActive_Complet(bool bRewardComplet)
    {
        GameObjectActive(m_GameObjectComplete, bRewardComplet);
    }

    public void SetConfirmAttendComplete()
    {
        GameObjectActive(m_GameObjectComplete, true);
        GameObjectActive(m_SpSelectRewardButton.gameObject, false);
    }

    /// <summary>
    /// Starting fades the button from 0 to 1 over the tween's own duration, and stopping rewinds
    /// the tween to its start.
    /// </summary>
    public void SetTweenAlpha(bool bTweenColorStart)
    {
        if (bTweenColorStart)
        {
            UI_Menu.PlayTweenAlpha(m_TwAlphaGetReward, 0f, 1f, null, m_TwAlphaGetReward.duration);
        }
        else
        {
            m_TwAlphaGetReward.ResetToBeginning();
        }
    }
	
	/// <summary>
	/// SetActive is called only when the state differs, so repeated calls with the same flag do
	/// nothing.
	/// </summary>
	private void GameObjectActive(GameObject goTarget, bool bActive)
	{
		if (goTarget.activeSelf != bActive)
		{
			goTarget.SetActive(bActive);
		}
	}
}
