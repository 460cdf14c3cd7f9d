/*
 * Plain data holder for one random box entry: group, names, atlas and sprite, slot rate, item
 * type, tier, grade and stage limit.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using ObteVex;
using UnityEngine;

public class RandomBoxInfo
{
	public int index_group;
	public string name;
	public string atlasName;
	public string spriteName;
	public int slotRate;
	public uint itemType;
	public uint itemTier;
	public uint itemGrade;
	public uint limitStage;
	public string boxName;
}
