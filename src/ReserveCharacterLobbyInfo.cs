/*
 * Builds a lobby character entry from a server character record. Initialize copies the name and
 * uid, turns class, level and exp into a fresh PlayerInfo, and then gathers inventory items and
 * registers them with that PlayerInfo's equipment set. The order in Initialize matters because
 * GetInven reads playerInfo.curEquipItems and uses the cached network manager, and both are set
 * before it runs.
 */
using System.Collections.Generic;
using syraVex.JalvaLor;

using blame_messages;
using ItemInfo = blame_messages.ItemInfo;
using UnityEngine;

public class ReserveCharacterLobbyInfo : CharacterLobbyInfo
{
	NetworkManager m_kNetworkManager;

	public override void Initialize(syraVex.JalvaLor.CharacterInfo kCharacterInfo)
	{
		m_kNetworkManager = NetworkManager.instance;

		name = kCharacterInfo.name;
		playerInfo = ParseCharacterInfo(kCharacterInfo);
		InventoryItems = GetInven(kCharacterInfo);

		UniqueIndex = kCharacterInfo.uid;
	}

	protected override PlayerInfo ParseCharacterInfo(syraVex.JalvaLor.CharacterInfo kCharacterInfo)
	{
		PlayerInfo kPlayerInfo = new PlayerInfo();
		kPlayerInfo.strName = kCharacterInfo.name;
		kPlayerInfo.level = kCharacterInfo.level;
		kPlayerInfo.exp = (int)kCharacterInfo.exp;
		kPlayerInfo.curEquipItems = new EquipedItems();
		kPlayerInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();

		// Only the wizard and knight classes are mapped; any other class leaves jobType at its
		// default value.
		switch (kCharacterInfo.attrclass)
		{
			case CharacterClass.kCharacterClassWizzard:
				kPlayerInfo.jobType = eCharacter.eWizard;
				break;
			case CharacterClass.kCharacterClassKnight:
				kPlayerInfo.jobType = eCharacter.eWarrior;
				break;
		}
		return kPlayerInfo;
	}

	protected override List<ItemData> GetInven(blame_messages.CharacterInfo kCharacterInfo)
	{
		List<ItemData> itemList = new List<ItemData>();

		EquipedItems kEquipItems = playerInfo.curEquipItems;
		Dictionary<ItemData.eITEM_SUB_KIND, ItemData> equipDic = kEquipItems.m_dicItems;
		// Clearing the dictionary and then calling AddEmptyItems resets the equipment slots before
		// the loop fills them.
		equipDic.Clear();

		kEquipItems.AddEmptyItems();

		int nCount = kCharacterInfo.items.Count;
		ItemData kItem = null;
		ItemInfo kItemInfo = null;
		bool isCollectItemFlag = false;
		ItemOwner enOwner = ItemOwner.kItemOwnerNone;

		for (int i = 0; i < nCount; i++)
		{
			kItemInfo = kCharacterInfo.items[i];
			enOwner = (ItemOwner)kItemInfo.owner;
			isCollectItemFlag = (kItemInfo.status == blame_messages.ItemStatus.kItemStatusNormal);

			// Skips items whose status is not normal or whose owner value sorts below
			// kItemOwnerInvenNormal1 in the enum. Each item that is kept is equipped through
			// SetEquip and also returned in the list.
			if (!isCollectItemFlag || enOwner < ItemOwner.kItemOwnerInvenNormal1)
			{
				continue;
			}
			kItem = m_kNetworkManager.ParseItemInfo(kItemInfo);
			kEquipItems.SetEquip(kItem);
			itemList.Add(kItem);
		}
		return itemList;
	}
}
