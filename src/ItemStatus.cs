/*
 * Keeps running totals of the attack, HP and defense that equipped items grant, plus a dictionary
 * of summed affect values keyed by affect code. The constructor that takes a slot map builds
 * everything from a full set of items. The equip and unequip methods patch the totals: they
 * subtract whatever item already sits in the slot and add the new one, so they must run before the
 * slot map changes. Affect codes in the party-member range are forwarded to PlayerManager's
 * PartyMemberAbilities instead of being stored here. Set bonuses come from how many equipped items
 * share a set group id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#region BaseItemData

/// <summary>
/// 아이템 세트효과용
/// </summary>
[System.Serializable]
public class ItemStatInfo
{
	public long type;
	public double value;
}

#endregion // BaseItemData

/// <summary>
/// 착용된 아이템의 정보
/// </summary>
public class ItemStatus
{
	public ItemStatus()
	{
		affects = new Dictionary<eAffectCode, AffectData>();
		hp = 0f;
		fTOTAL_ITEM_DEFENSE = 0f;
		attack = 0f;
	}

	/// <summary>
	/// Skips null slots. For each item it sums the enchant-scaled attack, HP and defense from
	/// InGameItemManager. It then merges in the item's base options, its random options and the
	/// random options of each non-null jewel. Set bonuses are applied last, after the whole map has
	/// been scanned, because they depend on counts across all slots.
	/// </summary>
	public ItemStatus(Dictionary<ItemData.eITEM_SUB_KIND, ItemData> dicItems, int playerIndex)
	{
		affects = new Dictionary<eAffectCode, AffectData>();
		hp = 0f;
		fTOTAL_ITEM_DEFENSE = 0f;
		foreach (var itemInfo in dicItems)
		{
			if (itemInfo.Value != null)
			{
				// attack is not reset in this constructor; it relies on the backing field starting
				// at 0.
				attack += InGameItemManager.instance.GetLevelUp_WeaponAttack(itemInfo.Value.ItemSubKind, itemInfo.Value.enchantLevel, itemInfo.Value.baseItemAttack, itemInfo.Value.Grade);
				hp += InGameItemManager.instance.GetLevelUp_HP(itemInfo.Value.ItemSubKind, itemInfo.Value.enchantLevel, itemInfo.Value.baseItemMaxHP, itemInfo.Value.Grade);
				fTOTAL_ITEM_DEFENSE += InGameItemManager.instance.GetLevelUp_Defense(itemInfo.Value.ItemSubKind, itemInfo.Value.enchantLevel, itemInfo.Value.baseItemDefense, itemInfo.Value.Grade);

				SetAffects(itemInfo.Value.m_baseOptions);
				SetAffects(itemInfo.Value.m_randomOptions);

				for (int i = 0; i < itemInfo.Value.m_jewels.Length; i++)
				{
					if (itemInfo.Value.m_jewels[i] != null)
					{
						SetAffects(itemInfo.Value.m_jewels[i].m_randomOptions, playerIndex);
					}
				}
			}
		}

		Set_SetAffect(dicItems, playerIndex);
	}

	private float _attack;
	public float attack { get { return _attack; } set { _attack = value; } }

	private float _hp;
	public float hp { get { return _hp; } set { _hp = value; } }

	private float _fTOTAL_ITEM_DEFENSE;
	public float fTOTAL_ITEM_DEFENSE { get { return _fTOTAL_ITEM_DEFENSE; } set { _fTOTAL_ITEM_DEFENSE = value; } }

	private Dictionary<eAffectCode, AffectData> _affects = new Dictionary<eAffectCode, AffectData>();
	public Dictionary<eAffectCode, AffectData> affects { get { return _affects; } private set { _affects = value; } }

	public void SetChangeEquipItemStatus(EquipedItems kEquipItems, ItemData item)
	{
		// The item currently in the slot. This must be read before the slot map is updated;
		// otherwise it would be the new item and its removal and addition would cancel out. A null
		// entry means the slot was empty, so only the new item is added.
		var exchangeItem = kEquipItems.m_dicItems[item.ItemSubKind];
		// Only the two hand slots touch attack, and only the five armor slots touch defense and
		// HP; any other sub kind changes affects only.
		switch (item.ItemSubKind)
		{
			case ItemData.eITEM_SUB_KIND.HAND_RIGHT:		// 무기
			case ItemData.eITEM_SUB_KIND.HAND_LEFT:
				{
					{
						if (exchangeItem != null)
						{
							attack -= InGameItemManager.instance.GetLevelUp_WeaponAttack(exchangeItem.ItemSubKind, exchangeItem.enchantLevel, exchangeItem.baseItemAttack, exchangeItem.Grade);
						}
						attack += InGameItemManager.instance.GetLevelUp_WeaponAttack(item.ItemSubKind, item.enchantLevel, item.baseItemAttack, item.Grade);
					}
				}
				break;
			case ItemData.eITEM_SUB_KIND.HELMET:		// 방어구
			case ItemData.eITEM_SUB_KIND.CHEST:
			case ItemData.eITEM_SUB_KIND.GLOVES:
			case ItemData.eITEM_SUB_KIND.PANTS:
			case ItemData.eITEM_SUB_KIND.SHOES:
				{
					if (exchangeItem != null)
					{
						fTOTAL_ITEM_DEFENSE -= InGameItemManager.instance.GetLevelUp_Defense(exchangeItem.ItemSubKind, exchangeItem.enchantLevel, exchangeItem.baseItemDefense, exchangeItem.Grade);
						hp -= InGameItemManager.instance.GetLevelUp_HP(exchangeItem.ItemSubKind, exchangeItem.enchantLevel, exchangeItem.baseItemMaxHP, exchangeItem.Grade);
					}

					fTOTAL_ITEM_DEFENSE += InGameItemManager.instance.GetLevelUp_Defense(item.ItemSubKind, item.enchantLevel, item.baseItemDefense, item.Grade);
					hp += InGameItemManager.instance.GetLevelUp_HP(item.ItemSubKind, item.enchantLevel, item.baseItemMaxHP, item.Grade);
				}
				break;
		}

		// The outgoing item's affects are removed before the new item's are added. Set bonuses are
		// not recalculated by this method.
		if (exchangeItem != null)
		{
			ReduceAffects(exchangeItem.m_baseOptions);
			ReduceAffects(exchangeItem.m_randomOptions);
			for(int i = 0; i < exchangeItem.m_jewels.Length; i++)
			{
				if(exchangeItem.m_jewels[i] != null)
				{
					ReduceAffects(exchangeItem.m_jewels[i].m_randomOptions);
				}
			}
		}

		SetAffects(item.m_baseOptions);
		SetAffects(item.m_randomOptions);

		for(int k = 0; k < item.m_jewels.Length; k++)
		{
			if(item.m_jewels[k] != null)
			{
				SetAffects(item.m_jewels[k].m_randomOptions);
			}
		}
	}

	public void SetUnEquipItemStatus(EquipedItems kEquipItems, ItemData item)
	{
		// The stats removed belong to whatever sits in the slot, not to the item argument, which
		// only supplies the sub kind. Call this before the slot is cleared, or nothing is
		// subtracted.
		var exchangeItem = kEquipItems.m_dicItems[item.ItemSubKind];
		switch (item.ItemSubKind)
		{
			case ItemData.eITEM_SUB_KIND.HAND_RIGHT:		// 무기
			case ItemData.eITEM_SUB_KIND.HAND_LEFT:
				{
					if (exchangeItem != null)
					{
						attack -= InGameItemManager.instance.GetLevelUp_WeaponAttack(exchangeItem.ItemSubKind, exchangeItem.enchantLevel, exchangeItem.baseItemAttack, exchangeItem.Grade);
					}
				}
				break;
			case ItemData.eITEM_SUB_KIND.HELMET:		// 방어구
			case ItemData.eITEM_SUB_KIND.CHEST:
			case ItemData.eITEM_SUB_KIND.GLOVES:
			case ItemData.eITEM_SUB_KIND.PANTS:
			case ItemData.eITEM_SUB_KIND.SHOES:
				{
					if (exchangeItem != null)
					{
						fTOTAL_ITEM_DEFENSE -= InGameItemManager.instance.GetLevelUp_Defense(exchangeItem.ItemSubKind, exchangeItem.enchantLevel, exchangeItem.baseItemDefense, exchangeItem.Grade);
						hp -= InGameItemManager.instance.GetLevelUp_HP(exchangeItem.ItemSubKind, exchangeItem.enchantLevel, exchangeItem.baseItemMaxHP, exchangeItem.Grade);
					}
				}
				break;
		}

		if (exchangeItem != null)
		{
			ReduceAffects(exchangeItem.m_baseOptions);
			ReduceAffects(exchangeItem.m_randomOptions);
			for (int i = 0; i < exchangeItem.m_jewels.Length; i++)
			{
				if (exchangeItem.m_jewels[i] != null)
				{
					ReduceAffects(exchangeItem.m_jewels[i].m_randomOptions);
				}
			}
		}
	}

	/// <summary>
	/// addVal is a delta, so a negative value lowers attack. Refresh types other than ATTACK_VALUE
	/// are ignored.
	/// </summary>
	public void RefreshItemAttack(eREFRESH_TYPE type, float addVal)
	{
		switch (type)
		{
			case eREFRESH_TYPE.ATTACK_VALUE:			// 무기 공격력 변경
				attack += addVal;
				break;
		}
	}

	/// <summary>
	/// addVal is a delta added to defense or HP depending on type. Any other refresh type is
	/// ignored.
	/// </summary>
	public void RefreshItemDefenseHP(eREFRESH_TYPE type, float addVal)
	{
		switch (type)
		{
			case eREFRESH_TYPE.DEFENSE_VALUE:			// 방어력 갱신
				fTOTAL_ITEM_DEFENSE += addVal;
				break;
			case eREFRESH_TYPE.HP_VALUE:				// 체력 갱신
				hp += addVal;
				break;
		}
	}

	/// <summary>
	/// A code that was never added reads as 0 rather than throwing.
	/// </summary>
	public float GetAffectValue(eAffectCode aCode)
	{
		if (affects.ContainsKey(aCode))
		{
			return affects[aCode].value;
		}

		return 0f;
	}
	#region Affects_Funcs

	//Equipment Equiped
	private void SetAffects(List<AffectData> affectdatas, int playerIndex = 0, ItemData upgradedItem = null)
	{
		{
			// Party-range codes go to PartyMemberAbilities with playerIndex. Other codes are added
			// onto an existing entry, or, when missing, a template from CDataManager.GetAffect is
			// stored carrying this value. Example: a stored 5 plus an incoming 3 gives 8.
			// upgradedValue stays 0 unless upgradedItem is given, and then the same amount is
			// added to every entry in the list.
			for (int i = 0; i < affectdatas.Count; i++)
			{
				float upgradedValue = 0f;

				if (upgradedItem != null)
				{
					upgradedValue = ItemManager.instance.GetUpgradedValue(upgradedItem, upgradedItem.enchantLevel);
				}

				if (CheckPartyAffect(affectdatas[i].affectCode))
				{
					PartyMemberAbilities kPartyMemberAbilities = PlayerManager.instance.GetPartyMemberAbilities();
					kPartyMemberAbilities.SetPartyMemberAbilities(affectdatas[i], playerIndex);
				}
				else if (affects.ContainsKey(affectdatas[i].affectCode))
				{
					affects[affectdatas[i].affectCode].value += affectdatas[i].value + upgradedValue;
				}
				else
				{
					AffectData _data = CDataManager.GetAffect((byte)affectdatas[i].affectCode);
					_data.value = affectdatas[i].value + upgradedValue;
					affects.Add(affectdatas[i].affectCode, _data);
				}
			}
		}
	}

	private void ReduceAffects(List<AffectData> affectdatas, int playerIndex = 0)
	{
		// Codes not present are ignored, and entries are never removed, so reducing a stored 8 by
		// 8 leaves the code in the dictionary with value 0.
		for (int i = 0; i < affectdatas.Count; i++)
		{
			if (CheckPartyAffect(affectdatas[i].affectCode))
			{
				PartyMemberAbilities kPartyMemberAbilities = PlayerManager.instance.GetPartyMemberAbilities();
				kPartyMemberAbilities.RemovePartyMemberAbilities(affectdatas[i], playerIndex);
			}
			else if (affects.ContainsKey(affectdatas[i].affectCode))
			{
				affects[affectdatas[i].affectCode].value -= affectdatas[i].value;
			}
		}
	}

	public void AddAffectValue(eAffectCode affCode, float value)
	{
		// Wraps the single value in a one-element list for AddAffectValueList. That means even
		// party-range codes end up in this dictionary rather than being forwarded.
		List<AffectData> temp = new List<AffectData>();
		temp.Add(new AffectData(affCode, value));

		AddAffectValueList(temp);
	}

	public void ReduceAffectValue(eAffectCode affCode, float value)
	{
		List<AffectData> temp = new List<AffectData>();
		temp.Add(new AffectData(affCode, value));

		ReduceAffectValueList(temp);
	}

	public void AddAffectValueList(List<AffectData> affectdatas)
	{
		// Unlike SetAffects, there is no party-range check: every code is summed into this
		// dictionary, created from the CDataManager template when missing.
		for (int i = 0; i < affectdatas.Count; i++)
		{
			if (affects.ContainsKey(affectdatas[i].affectCode))
			{
				affects[affectdatas[i].affectCode].value += affectdatas[i].value;
			}
			else
			{
				AffectData _data = CDataManager.GetAffect((byte)affectdatas[i].affectCode);
				_data.value = affectdatas[i].value;
				affects.Add(affectdatas[i].affectCode, _data);
			}
		}
	}

	public void ReduceAffectValueList(List<AffectData> affectdatas)
	{
		// Missing codes are skipped, so this never creates an entry; there is no party-range
		// routing.
		for (int i = 0; i < affectdatas.Count; i++)
		{
			if (affects.ContainsKey(affectdatas[i].affectCode))
			{
				affects[affectdatas[i].affectCode].value -= affectdatas[i].value;
			}
		}
	}

	public void AddSetItem_AffectValue(List<SetItemData> setItems)
	{
		// Same routing as SetAffects, one affect per set entry, using player index 0 for
		// party-range codes.
		for (int i = 0; i < setItems.Count; i++)
		{
			if (CheckPartyAffect(setItems[i].affect.affectCode))
			{
				PartyMemberAbilities kPartyMemberAbilities = PlayerManager.instance.GetPartyMemberAbilities();
				kPartyMemberAbilities.SetPartyMemberAbilities(setItems[i].affect, 0);
			}
			else if (affects.ContainsKey(setItems[i].affect.affectCode))
			{
				affects[setItems[i].affect.affectCode].value += setItems[i].affect.value;
			}
			else
			{
				AffectData _data = CDataManager.GetAffect((byte)setItems[i].affect.affectCode);
				_data.value = setItems[i].affect.value;
				affects.Add(setItems[i].affect.affectCode, _data);
			}
		}
	}

	public void ReduceSetItem_AffectValue(List<SetItemData> setItems)
	{
		// Mirror of AddSetItem_AffectValue: party-range codes are removed from
		// PartyMemberAbilities for player 0, and other codes are subtracted only if present.
		for (int i = 0; i < setItems.Count; i++)
		{
			if (CheckPartyAffect(setItems[i].affect.affectCode))
			{
				PartyMemberAbilities kPartyMemberAbilities = PlayerManager.instance.GetPartyMemberAbilities();
				kPartyMemberAbilities.RemovePartyMemberAbilities(setItems[i].affect, 0);
			}
			else if (affects.ContainsKey(setItems[i].affect.affectCode))
			{
				affects[setItems[i].affect.affectCode].value -= setItems[i].affect.value;
			}
		}
	}

	public void AddParty_Affect(List<SetItemData> setItems)
	{
		// Applies only the party-range affects in the list; all other entries are ignored.
		for (int i = 0; i < setItems.Count; i++)
		{
			if (CheckPartyAffect(setItems[i].affect.affectCode))
			{
				PartyMemberAbilities kPartyMemberAbilities = PlayerManager.instance.GetPartyMemberAbilities();
				kPartyMemberAbilities.SetPartyMemberAbilities(setItems[i].affect, 0);
			}
		}
	}

	public void RemoveParty_Affect(List<SetItemData> setItems)
	{
		// Removes only the party-range affects in the list; all other entries are ignored.
		for (int i = 0; i < setItems.Count; i++)
		{
			if (CheckPartyAffect(setItems[i].affect.affectCode))
			{
				PartyMemberAbilities kPartyMemberAbilities = PlayerManager.instance.GetPartyMemberAbilities();
				kPartyMemberAbilities.RemovePartyMemberAbilities(setItems[i].affect, 0);
			}
		}
	}

	public void Set_SetAffect(Dictionary<ItemData.eITEM_SUB_KIND, ItemData> dicItems, int playerIndex)
	{
		// Groups non-null items by set group id, so each group's equipped count can be compared
		// with the setCount of its tiers.
		Dictionary<int, List<ItemData>> temp = new Dictionary<int, List<ItemData>>();

		var iter = dicItems.GetEnumerator();
		while (iter.MoveNext())
		{
			var item = iter.Current.Value;
			if (item != null)
			{
				if (!temp.ContainsKey(item.setGroupId))
				{
					temp.Add(item.setGroupId, new List<ItemData>());
				}
				temp[item.setGroupId].Add(item);
			}
		}

		var iter2 = temp.GetEnumerator();
		while (iter2.MoveNext())
		{
			int setGroupID = iter2.Current.Value[0].setGroupId;

			// Group id 0 never receives a bonus.
			if (setGroupID == 0)
				continue;

			var sets = CDataManager.setItemDatas[setGroupID];
			// Every tier whose setCount is reached applies, so tiers stack. Example: with 3 items
			// in a group and tiers needing 2 and 4, only the 2-piece affect is added.
			for (int j = 0; j < sets.Count; j++)
			{
				if (sets[j].setCount <= iter2.Current.Value.Count)
				{
					List<AffectData> dataList = new List<AffectData>();
					dataList.Add(sets[j].affect);
					SetAffects(dataList, playerIndex);
				}
			}
		}
	}

	/// <summary>
	/// Uses the same grouping and tier test as Set_SetAffect. It must see the same items that were
	/// counted when the bonuses were added, or different tiers are subtracted.
	/// </summary>
	public void Reduce_SetAffect(Dictionary<ItemData.eITEM_SUB_KIND, ItemData> dicItems)
	{
		Dictionary<int, List<ItemData>> temp = new Dictionary<int, List<ItemData>>();

		foreach (var itemInfo in dicItems)
		{
			if (itemInfo.Value != null)
			{
				if (!temp.ContainsKey(itemInfo.Value.setGroupId))
				{
					temp.Add(itemInfo.Value.setGroupId, new List<ItemData>());
				}
				temp[itemInfo.Value.setGroupId].Add(itemInfo.Value);
			}
		}

		foreach (var itemInfo2 in temp)
		{
			int setGroupID = itemInfo2.Value[0].setGroupId;

			if (setGroupID == 0)
				continue;

			var sets = CDataManager.setItemDatas[setGroupID];
			for (int j = 0; j < sets.Count; j++)
			{
				if (sets[j].setCount <= itemInfo2.Value.Count)
				{
					List<AffectData> dataList = new List<AffectData>();
					dataList.Add(sets[j].affect);
					// Subtracts only from this dictionary; party-range codes are not forwarded to
					// PartyMemberAbilities here.
					ReduceAffectValueList(dataList);
				}
			}
		}
	}
	#endregion  //Affects_Funcs

	#region Private_Funcs

	bool CheckPartyAffect(eAffectCode kAffectCode)
	{
		// Relies on enum order: every code whose value lies between MEMBER_ATTACK and
		// MEMBER_DEFENCE inclusive counts as a party affect. Inserting new codes into that span
		// changes how they are routed.
		if (kAffectCode >= eAffectCode.MEMBER_ATTACK && kAffectCode <= eAffectCode.MEMBER_DEFENCE)
		{
			return true;
		}

		return false;
	}
	#endregion
	#region Debug
	void Debug()
	{
	}
	#endregion
}
