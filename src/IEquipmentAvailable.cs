/*
 * Contract for objects that can equip and unequip ItemData.
 */
using UnityEngine;


public interface IEquipmentAvailable
{	
	EquipedItems GetEquipedItems();
	void TryEquip(ItemData kItemdata);
	void OnEquip(ItemData kItemdata);
	void TryUnEquip(ItemData kItemdata);
}
