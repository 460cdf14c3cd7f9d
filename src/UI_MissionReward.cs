/*
 * Runs the mission reward popup: Awake wires the close button and starts hidden, and Show fills
 * the title, reward icon and localized reward line, then scales the panel in. Hide refreshes the
 * mission or achievement list for the current menu state and the potion buttons before
 * deactivating.
 */
using UnityEngine;
using blame_messages;

public class UI_MissionReward : BaseUIComponent 
{
	TweenScale m_TweenScale;

	UILabel m_lbTitle;
	UISprite m_spGoodsIcon;
	UISprite m_spPotionIcon;
	UILabel m_lbRewardInfo;

	WalletInfo m_RewardWallet;

	void Awake()
	{
		Transform mother = transform.FindChild("Panel");
		m_TweenScale = UI_Menu.GetTweener<TweenScale>(mother);
		var comp_Button = mother.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(comp_Button.onClick, ClickClose);

		Transform trans = mother.FindChild("RewardPopup");
		m_lbTitle = trans.FindChild("Sp_RewardTitle/Label").GetComponent<UILabel>();
		m_spGoodsIcon = trans.FindChild("Sp_Box_Gold/Sp_Goods").GetComponent<UISprite>();
		m_spPotionIcon = trans.FindChild("Sp_Box_Gold/Sp_Potion").GetComponent<UISprite>();
		m_lbRewardInfo = trans.FindChild("Lb_RewardTxt").GetComponent<UILabel>();

		// Starting inactive lets Show's activeSelf check tell an open popup from a closed one.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Maps a RewardType to its mission reward type for the sprite lookup; other types give an
	/// empty name.
	/// </summary>
	string GetRewardIconName(RewardType type, uint _reward_idx)
	{
		switch (type)
		{
		case RewardType.GOLD: return UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eGOLD, _reward_idx);
		case RewardType.AD: return UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eAP, _reward_idx);
		case RewardType.CASH: return UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eCASH, _reward_idx);
		case RewardType.FRIENDSHIP: return UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eFRIENDSPOINT, _reward_idx);
		}

		return string.Empty;
	}

	void ClickClose()
	{
		Hide();
	}

	public void Show(
		string _title
		, eMISSION_REWARD_TYPE _reward_type
		, uint _reward_idx
		, long _reward_value)
	{
		// A second Show while the popup is open is ignored, so the first reward stays shown.
		if (gameObject.activeSelf) return;
		gameObject.SetActive(true);

		// The box and both icons are hidden first and the switch re-enables only what the reward
		// type needs, so other types show no icon box.
		m_spGoodsIcon.transform.parent.gameObject.SetActive(false);
		m_spGoodsIcon.gameObject.SetActive(false);
		m_spPotionIcon.gameObject.SetActive(false);

		switch (_reward_type)
		{
		case eMISSION_REWARD_TYPE.eGOLD:
		case eMISSION_REWARD_TYPE.eAP:
		case eMISSION_REWARD_TYPE.eCASH:
		case eMISSION_REWARD_TYPE.eFRIENDSPOINT:
			m_spGoodsIcon.transform.parent.gameObject.SetActive(true);
			m_spGoodsIcon.gameObject.SetActive(true);
			m_spGoodsIcon.spriteName = UI_Menu.GetRewardSpriteName(_reward_type, _reward_idx);
			break;
		case eMISSION_REWARD_TYPE.ePOTION:
			m_spGoodsIcon.transform.parent.gameObject.SetActive(true);
			m_spPotionIcon.gameObject.SetActive(true);
			m_spPotionIcon.spriteName = UI_Menu.GetRewardSpriteName(_reward_type, _reward_idx);
			break;
		}

		m_lbTitle.text = _title;
		// The localized get_reward text is a format string filled with the goods name, then the
		// unit-formatted amount.
		m_lbRewardInfo.text = string.Format(CDataManager.m_LocalText["get_reward"]
			, UI_Menu.GetGoodsName(_reward_type, _reward_idx)
			, UI_Menu.NumToUnitStr(_reward_value));

		// Scale starts at zero so the tween grows the panel; the callback sets it back to one.
		m_TweenScale.transform.localScale = Vector3.zero;
		UI_Menu.PlayTweenScale(m_TweenScale, () => m_TweenScale.transform.localScale = Vector3.one);
	}
	public void Hide()
	{
		// Only the list matching the menu state is refreshed, while the potion buttons are
		// refreshed for all three kinds.
		if (UI_Menu.Instance.STATE == UI_Menu.eSTATE.MISSION && UI_Menu.Instance.m_uiMission != null)
		{
			UI_Menu.Instance.m_uiMission.RefreshContents();
		}
		else if (UI_Menu.Instance.STATE == UI_Menu.eSTATE.ACHIEVEMENT && UI_Menu.Instance.m_uiAchievement != null)
		{
			UI_Menu.Instance.m_uiAchievement.RefreshContents();
		}

		if(InGameManager.instance.m_uiPotionButtons != null)
		{
			InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.HEAL);
			InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.ATTACK);
			InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.GAME_SPEED);
		}

		gameObject.SetActive(false);
	}
}
