/*
 * Shows a mail reward popup in one of two modes. The random-box mode plays a Spine chest animation
 * and reveals the reward only once the chest reports it has opened. The goods mode shows an icon
 * and message at once. Awake caches the child widgets, adds the chest and hides everything.
 * ShowItemRandomBox or ShowPetRandomBox then sets the icon and text and starts the chest. Update
 * polls the chest's shared m_bFinishOpenBox flag to reveal the result and the close button.
 * Closing deletes the whole component through SceneManager.
 */
using blame_messages;
using UnityEngine;

public class UI_ReceiveMail : BaseUIComponent
{
	private TweenScale m_TweenScale;
	private Transform m_uiPetStar;
	/// <summary>
	/// One GameObject per star, found by the names Sp_PetStar_0 to Sp_PetStar_4. Update lights the
	/// first m_PetStar of them.
	/// </summary>
	private GameObject[] m_uiPetStarArr;
	/// <summary>
	/// Number of stars to light once the chest opens, from 1 to 5. It is set only by
	/// ShowPetRandomBox.
	/// </summary>
	private int m_PetStar;
	private UILabel m_lbTitle;
	private UISprite m_spGoodsIcon;
	private UISprite m_spPotionIcon;
	private UILabel m_lbRewardInfo;
	private UIButton btClose;
	private WalletInfo m_RewardWallet;
	private UISprite m_SpIconBox;
	private UI_RewardChest m_RewardChest;
	private UISprite m_SpRBoxIcon;
	private UISprite m_SpGoodsIcon;
	private GameObject m_RewardBoxObj;
	private Transform uiRewardBox;

	private void Awake()
	{
		Transform panel = base.transform.FindChild("Panel");
		this.m_TweenScale = UI_Menu.GetTweener<TweenScale>(panel);
		this.btClose = panel.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(this.btClose.onClick, new EventDelegate.Callback(this.ClickClose));
		// The close button stays hidden until the reveal, so a random box can't be dismissed
		// before it opens.
		this.btClose.gameObject.SetActive(false);
		Transform rewardPopup = panel.FindChild("RewardPopup");
		this.m_uiPetStarArr = new GameObject[5];
		this.m_uiPetStar = rewardPopup.FindChild("Sp_IconBox/UI_PetStar");
		for (int i = 0; i < this.m_uiPetStarArr.Length; i++)
		{
			this.m_uiPetStarArr[i] = this.m_uiPetStar.FindChild("Sp_PetStar_" + i).gameObject;
			this.m_uiPetStarArr[i].SetActive(false);
		}
		this.m_SpIconBox = rewardPopup.FindChild("Sp_IconBox").GetComponent<UISprite>();
		this.m_lbRewardInfo = rewardPopup.FindChild("Lb_RewardTxt").GetComponent<UILabel>();
		this.uiRewardBox = rewardPopup.FindChild("UI_RandomBox");
		// The chest is a prefab loaded from Resources and cloned under UI_RandomBox. The loaded
		// asset is replaced by its instance in the same field.
		this.m_RewardBoxObj = (Resources.Load("Reward_Spine/reward_chestPrefab", typeof(GameObject)) as GameObject);
		this.m_RewardBoxObj = NGUITools.AddChild(this.uiRewardBox.gameObject, this.m_RewardBoxObj);
		this.m_RewardBoxObj.transform.localPosition = new Vector3(0f, -32f, 0f);
		this.m_RewardBoxObj.transform.localScale = new Vector3(70f, 70f, 70f);
		// The chest script is added at runtime. SetSpine must run before any SetAnimation call,
		// because it caches the Spine state and hooks the completion and event handlers.
		this.m_RewardChest = this.m_RewardBoxObj.AddComponent<UI_RewardChest>();
		if (this.m_RewardChest != null)
		{
			this.m_RewardChest.SetSpine();
		}
		this.m_SpRBoxIcon = this.m_SpIconBox.gameObject.transform.FindChild("Sp_RBoxIcon").GetComponent<UISprite>();
		this.m_SpGoodsIcon = this.m_SpIconBox.gameObject.transform.FindChild("Sp_GoodsIcon").GetComponent<UISprite>();
		// Every reveal widget starts hidden. Update or ShowGoods turns them on later.
		this.m_SpIconBox.gameObject.SetActive(false);
		this.m_RewardBoxObj.SetActive(false);
		this.m_lbRewardInfo.gameObject.SetActive(false);
		this.m_SpRBoxIcon.gameObject.SetActive(false);
		this.m_SpGoodsIcon.gameObject.SetActive(false);
	}

	private void Update()
	{
		// The chest sets this flag during its opening animation. It is cleared at the end of this
		// block, so the reveal runs once for each opening.
		if (this.m_RewardChest.m_bFinishOpenBox)
		{
			this.btClose.gameObject.SetActive(true);
			this.m_SpIconBox.gameObject.SetActive(true);
			this.m_lbRewardInfo.gameObject.SetActive(true);
			this.m_SpRBoxIcon.gameObject.SetActive(true);
			for (int i = 0; i < this.m_PetStar; i++)
			{
				this.m_uiPetStarArr[i].SetActive(true);
			}
			this.m_RewardChest.m_bFinishOpenBox = false;
		}
	}

	/// <summary>
	/// Maps a chest RewardType to the mission reward type that UI_Menu uses for sprite names. Only
	/// gold, friend points, cash and AP are mapped; any other type returns an empty string.
	/// </summary>
	private string GetRewardIconName(RewardType type, uint _reward_idx)
	{
		switch (type)
		{
		case RewardType.REWARD_GOLD:
			return UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eGOLD, _reward_idx);
		case RewardType.REWARD_FRIENDPOINT:
			return UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eFRIENDSPOINT, _reward_idx);
		case RewardType.REWARD_CASH:
			return UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eCASH, _reward_idx);
		case RewardType.REWARD_AP:
			return UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eAP, _reward_idx);
		}
		return string.Empty;
	}

	private void ClickClose()
	{
		this.Hide();
	}

	/// <summary>
	/// Sets the revealed icon and a grade-coloured label, then starts the chest. For example, a
	/// grade text of "A" and the message "Sword" make the label "(A)Sword". The icon appears only
	/// after the chest opens.
	/// </summary>
	public void ShowItemRandomBox(ItemData item, string rewardMsg)
	{
		this.m_SpRBoxIcon.atlas = ResourceManager.instance.GetAtlas(item.AtlasName);
		this.m_SpRBoxIcon.spriteName = item.SpriteName;
		this.m_SpRBoxIcon.MakePixelPerfect();
		Color colorOfGrade = ItemManager.instance.GetColorOfGrade(item.Grade);
		this.m_lbRewardInfo.text = "(" + ItemManager.instance.GetGradeText(item.Grade) + ")" + rewardMsg;
		this.m_lbRewardInfo.color = colorOfGrade;
		this.uiRewardBox.gameObject.SetActive(true);
		this.uiRewardBox.localPosition = new Vector3(0f, 0f, 0f);
		this.m_RewardBoxObj.SetActive(true);
		// The box_pop_up animation chains into the opening animation inside UI_RewardChest, which
		// in turn raises the flag polled in Update.
		this.m_RewardChest.SetAnimation("box_pop_up");
	}

	public void ShowPetRandomBox(int petIndex, string rewardMsg, int petStarCount)
	{
		this.m_SpRBoxIcon.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
		this.m_SpRBoxIcon.spriteName = NpcManager.instance.m_PlayerSummonList[petIndex].m_PlayerSummonIconName;
		this.m_lbRewardInfo.text = rewardMsg;
		// Converts a star count into a number of star sprites: 1→1, 5→2, 15→3, 35→4, 75→5. For
		// example, a count of 15 gives 3, so Update lights Sp_PetStar_0 to Sp_PetStar_2. Any other
		// count leaves m_PetStar unchanged.
		switch (petStarCount)
		{
		case 1:
			this.m_PetStar = 1;
			break;
		case 5:
			this.m_PetStar = 2;
			break;
		case 15:
			this.m_PetStar = 3;
			break;
		case 35:
			this.m_PetStar = 4;
			break;
		case 75:
			this.m_PetStar = 5;
			break;
		}
		this.uiRewardBox.gameObject.SetActive(true);
		this.uiRewardBox.localPosition = new Vector3(0f, 0f, 0f);
		this.m_RewardBoxObj.SetActive(true);
		this.m_RewardChest.SetAnimation("box_pop_up");
	}

	/// <summary>
	/// Shows the reward at once, with no chest animation. The close button and label are enabled
	/// right away. itemIdx is read only for REWARD_ITEM. A reward type not listed keeps whichever
	/// sprite name was set before.
	/// </summary>
	public void ShowGoods(RewardType rewardType, string rewardMsg, long itemIdx = 0L)
	{
		this.m_SpGoodsIcon.gameObject.SetActive(true);
		this.m_SpGoodsIcon.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
		this.m_SpIconBox.gameObject.SetActive(true);
		switch (rewardType)
		{
		case RewardType.REWARD_BASE_STONE:
			this.m_SpGoodsIcon.spriteName = "Stone_01";
			break;
		case RewardType.REWARD_REBIRTH_STONE:
			this.m_SpGoodsIcon.spriteName = "rebirthStone";
			break;
		case RewardType.REWARD_FOREVER_STONE:
			this.m_SpGoodsIcon.spriteName = "icon_immortal_stone";
			break;
		case RewardType.REWARD_ITEM_COUNT:
			this.m_SpGoodsIcon.spriteName = "icon_deadbook";
			break;
		case RewardType.REWARD_ITEM:
			this.m_SpGoodsIcon.spriteName = ItemManager.instance.GetSpriteName(itemIdx);
			break;
		case RewardType.REWARD_GOLD:
			this.m_SpGoodsIcon.spriteName = "icon_gold";
			break;
		case RewardType.REWARD_CASH:
			this.m_SpGoodsIcon.spriteName = "icon_cash";
			break;
		case RewardType.REWARD_AP:
			this.m_SpGoodsIcon.spriteName = "icon_coin";
			break;
		}
		this.btClose.gameObject.SetActive(true);
		this.m_lbRewardInfo.gameObject.SetActive(true);
		this.m_lbRewardInfo.text = rewardMsg;
	}

	public void Show(string _title, eMISSION_REWARD_TYPE _reward_type, uint _reward_idx, long _reward_value)
	{
		// A call made while the popup is already active is ignored, so a visible popup is never
		// refilled.
		if (base.gameObject.activeSelf)
		{
			return;
		}
		base.gameObject.SetActive(true);
		this.m_spGoodsIcon.transform.parent.gameObject.SetActive(false);
		this.m_spGoodsIcon.gameObject.SetActive(false);
		this.m_spPotionIcon.gameObject.SetActive(false);
		switch (_reward_type)
		{
		case eMISSION_REWARD_TYPE.eGOLD:
		case eMISSION_REWARD_TYPE.eAP:
		case eMISSION_REWARD_TYPE.eCASH:
		case eMISSION_REWARD_TYPE.eFRIENDSPOINT:
			this.m_spGoodsIcon.transform.parent.gameObject.SetActive(true);
			this.m_spGoodsIcon.gameObject.SetActive(true);
			this.m_spGoodsIcon.spriteName = UI_Menu.GetRewardSpriteName(_reward_type, _reward_idx);
			break;
		case eMISSION_REWARD_TYPE.ePOTION:
			this.m_spGoodsIcon.transform.parent.gameObject.SetActive(true);
			this.m_spPotionIcon.gameObject.SetActive(true);
			this.m_spPotionIcon.spriteName = UI_Menu.GetRewardSpriteName(_reward_type, _reward_idx);
			break;
		}
		this.m_lbTitle.text = _title;
		this.m_lbRewardInfo.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(_reward_type, _reward_idx), UI_Menu.NumToUnitStr(_reward_value));
		// The scale starts at zero so the tween grows the panel in. The completion callback pins
		// it to exactly one.
		this.m_TweenScale.transform.localScale = Vector3.zero;
		UI_Menu.PlayTweenScale(this.m_TweenScale, delegate()
		{
			this.m_TweenScale.transform.localScale = Vector3.one;
		});
	}

	public void Hide()
	{
		// Hiding deletes the component rather than deactivating it.
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ReceiveMail);
	}
}
