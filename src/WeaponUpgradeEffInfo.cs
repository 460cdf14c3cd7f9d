/*
 * Pairs effect table IDs with effect resource infos for each weapon grade; the constructor sizes
 * both arrays to two.
 */
using UnityEngine;

using blame_messages;
//------------------------------
// 무기 등급별 효과
//------------------------------
public class WeaponUpgradeEffInfo
{
	public int[]				weaponEffID;			// 테이블 INDEX값
	public SkillDataInfo.EffectResInfo[]		weaponEffResInfo;

	public			WeaponUpgradeEffInfo()
	{
		weaponEffID			= new int[2];
		weaponEffResInfo	= new SkillDataInfo.EffectResInfo[2];
	}
}
