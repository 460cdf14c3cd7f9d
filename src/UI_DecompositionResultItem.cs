/*
 * Shows the items produced by a decomposition as a centered row of icon boxes, one per
 * EOrichalconClass. Awake hides the four boxes, caches the box width and wires the OK button to
 * remove this UI component. SetResult then gives each newly seen class the next box slot, sums
 * stack counts per class in m_dicResultInfo, and places the filled boxes left to right in enum
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_DecompositionResultItem : BaseUIComponent
{
	private const float IMAGE_GAP = 26f;

	private const float UI_ICONBOX_MAX_COUNT = 4f;

	private float m_fImageWidth;

	/// <summary>
	/// One entry per class seen so far; it is created only in Awake, so counts keep adding up
	/// across SetResult calls.
	/// </summary>
	private Dictionary<EOrichalconClass, UI_DecompositionResultItem.ResultInfo> m_dicResultInfo;

	private void Awake()
	{
		this.m_dicResultInfo = new Dictionary<EOrichalconClass, UI_DecompositionResultItem.ResultInfo>();
		UILabel resultLabel = base.transform.FindChild("Panel/RewardPopup/Lb_Result").GetComponent<UILabel>();
		Transform iconBox = null;
		for (int i = 0; i < UI_ICONBOX_MAX_COUNT; i++)
		{
			iconBox = base.transform.FindChild("Panel/RewardPopup/UI_IconBox" + i);
			iconBox.gameObject.SetActive(false);
		}
		// iconBox is the last box from the loop; every box is taken to share this sprite width.
		UISprite iconBoxSprite = iconBox.FindChild("Sp_IconBox").GetComponent<UISprite>();
		this.m_fImageWidth = iconBoxSprite.width;
		UIButton okButton = base.transform.FindChild("Panel/RewardPopup/Bt_OK").GetComponent<UIButton>();
		EventDelegate.Set(okButton.onClick, delegate
		{
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DecompositionResultItem);
		});
	}

	public void SetResult(List<ItemData> items)
	{
		int count = items.Count;
		int nextSlot = 0;
		UI_DecompositionResultItem.ResultInfo resultInfo = null;
		EOrichalconClass eorichalconClass = EOrichalconClass.ORICHALCON_BOTTOM;
		for (int i = 0; i < count; i++)
		{
			ItemData itemData = items[i];
			// The item code serves as the class key, so items with the same code share one box and
			// one running count.
			eorichalconClass = (EOrichalconClass)itemData.ItemCode;
			bool hasBox = this.m_dicResultInfo.ContainsKey(eorichalconClass);
			if (!hasBox)
			{
				resultInfo = new UI_DecompositionResultItem.ResultInfo();
				this.m_dicResultInfo.Add(eorichalconClass, resultInfo);
				// Slots are assigned in the order classes first appear in the list, not in enum
				// order.
				resultInfo.m_kResultObject = base.transform.FindChild("Panel/RewardPopup/UI_IconBox" + nextSlot).gameObject;
				Transform iconBoxTransform = resultInfo.m_kResultObject.transform;
				resultInfo.m_kIconSprite = iconBoxTransform.FindChild("Sp_IconBox/Sp_Icon").GetComponent<UISprite>();
				resultInfo.m_kNameLabel = iconBoxTransform.FindChild("Sp_IconBox/Lb_Name").GetComponent<UILabel>();
				resultInfo.m_kCountLabel = iconBoxTransform.FindChild("Sp_IconBox/Lb_Count").GetComponent<UILabel>();
				UISprite kIconSprite = resultInfo.m_kIconSprite;
				kIconSprite.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
				kIconSprite.spriteName = itemData.SpriteName;
				resultInfo.m_kNameLabel.text = itemData.ItemNameId;
				nextSlot++;
			}
			else
			{
				resultInfo = this.m_dicResultInfo[eorichalconClass];
			}
			// The add runs for every item, including the one that created the box.
			resultInfo.m_lCount += itemData.m_nAddStackCount;
			resultInfo.m_kCountLabel.text = string.Format("x{0}", UI_Menu.NumToUnitStr(resultInfo.m_lCount));
		}
		// Centers the row on x = 0: with 2 boxes of width 100, rowWidth = 200 + 26 = 226 and the
		// first center is -113 + 50 = -63, the second -63 + 126 = 63.
		float rowWidth = this.m_dicResultInfo.Count * this.m_fImageWidth + (this.m_dicResultInfo.Count - 1) * IMAGE_GAP;
		float boxX = -(rowWidth * 0.5f) + this.m_fImageWidth * 0.5f;
		// Walking the enum instead of the dictionary orders boxes by class value, whichever slot
		// each was given.
		foreach (EOrichalconClass shownClass in Enum.GetValues(typeof(EOrichalconClass)))
		{
			bool noBox = !this.m_dicResultInfo.ContainsKey(shownClass);
			if (!noBox)
			{
				resultInfo = this.m_dicResultInfo[shownClass];
				resultInfo.SetPotisionX(boxX);
				resultInfo.m_kResultObject.SetActive(true);
				boxX += this.m_fImageWidth + IMAGE_GAP;
			}
		}
	}

	public class ResultInfo
	{
		public GameObject m_kResultObject;

		public UISprite m_kIconSprite;

		public UILabel m_kNameLabel;

		public UILabel m_kCountLabel;

		public long m_lCount;

		/// <summary>
		/// Changes only the local x, keeping y and z from the layout.
		/// </summary>
		public void SetPotisionX(float fX)
		{
			Transform transform = this.m_kResultObject.transform;
			Vector3 localPosition = transform.localPosition;
			transform.localPosition = new Vector3(fX, localPosition.y, localPosition.z);
		}

		public void SetActive(bool bActive)
		{
			this.m_kResultObject.SetActive(bActive);
		}
	}
}
