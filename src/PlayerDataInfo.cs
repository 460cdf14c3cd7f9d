using UnityEngine;
using System.Collections.Generic;

using blame_messages;

/// <summary>
/// Per-class table row: speeds, targeting ranges, unlock requirement, inventory sizing and weapon
/// effects by grade.
/// </summary>
public class PlayerDataInfo    { // 캐릭터 정보.
    public string						class_name;			
	public float						atk_Speed;
	public float						move_Speed;
	public float						cast_Speed;

	public float						ratio_Aggro;			//타겟의 어그로 상승폭 정비
	/// <summary>
	/// req_Val is read against req_Type, so 5 means level 5 when req_Type is 0 and tier 5 when it
	/// is 2.
	/// </summary>
	public int							req_Type;// 0:레벨, 1:전직퀘스트, 2:Tier
	public int							req_Val;
	public float						deadZone_Dist;			// 마우스 이동 => 해당 영역안은 조이스틱 방향으로 Targeting Spell에서 사용.
	public float						semiTarget_Area;		// Target 90 부채꼴 범위.	[CCSkill에서 사용]
	public int							semiTarget_Angle;		// Target 90 부채꼴 각도.
	public float						maxTarget_Area;			// Target 중 최대 선택거리. [하이루드에서 사용]
	public float						autoTarget_Area;		// 자동으로 타겟잡는거리.
	public string						attackType;				// 시전방식. Manual / Auto
	public string						explain;
	public int							resurrectionID;
	/// <summary>
	/// Byte fields, so each inventory count is limited to 0..255.
	/// </summary>
	public byte							inven_FirstNum;		
	public byte							inven_AddNum;
	public byte							inven_MaxNum;

	/// <summary>
	/// Keyed by item grade; a grade with no entry has no upgrade effect to look up.
	/// </summary>
	public Dictionary<ItemData.eGRADE, WeaponUpgradeEffInfo>		weaponEffsDic;

	public uint							warpEffectIndex; // 워프 이펙트 종류
	//--------------------------------------------------
}

/// <summary>
/// One level row per class group; m_nNextExp is an int here, while PlayerInfo keeps dNextExp as a
/// double.
/// </summary>
public class PlayerLevelUpData    {		// Player Level Up 정보.
	public int							m_nClassGroup;
	public int							m_nLevelIndex;
	public int							m_nNextExp;

	public int							m_nSkillPoint;

	public int							m_nLVAttack;
	public float						m_fLVDefense;
	public int							m_nLVMaxHP;
	public float						m_fLVCriticalRate;
	public float						m_fLVCriticalPower;
	public float						m_fLVAccuracy;
	public float						m_fLVDodge;
	public float						m_fLVDebuffResist;
	public float						m_fLVHpDrain;

	public int							m_nAP;

	public int							m_nGetSkill; // 본인이 스킬 획득한 레벨인지.
}

/// <summary>
/// Per-class stat growth parameters. m_LvIncreaseCycle sets how many levels pass per increase step,
/// and m_LvIncreaseCoefficient sets the amount added at each step.
/// </summary>
public class PlayerFactorDataInfo    {		// Player Factor Level Data
	public int							m_ClassGroup;
	public float						m_AttackStart;
	public float						m_AttackQuot;
	public float						m_AttackNorm;			// 몫, 나머지.
	public float						m_DefenseStart;
	public float						m_DefenseQuot;
	public float						m_DefenseNorm;			// 몫, 나머지.
	public float						m_HPStart;
	public float						m_HPQuot;
	public float						m_HPNorm;				// 몫, 나머지.
	public int							m_LvIncreaseCycle;		//1레벨당 스탯 증가
	public float						m_LvIncreaseCoefficient;//레벨당 증가치
}

public class PlayerStanceInfo
{
	public int 							m_nStanceID;
	public int							m_nStanceType;
	public string						m_strStanceName;			// 스탠스 이름.
	public string						m_strStanceHistory;			// 스탠스 역사.
	public string						m_strStanceAffect;			// 스탠스 효과.
	public int							m_nStanceOpenLV;			// 스탠스 개방 레벨.
	public int							m_nStanceSkill;
	public float						m_fStanceCoolTime;			
	public int							m_nDashAttackID;			// Dash Attack ID. 캐릭터 시전 공격Skill.

	/// <summary>
	/// Holds only the first attack of a combo; each following input uses the next ID in order.
	/// </summary>
	public int[] 						m_nNormalAttackID;			// NormalAttack ID 연속 입력시 Motion Name. 그 다음 동작은 순서데로 ++ 처리하면됨. 
	public int[]						m_nActiveSkillID;			// 1~10까지 액티브 스킬 ID.
	public int[]						m_nOpenLevels;				// 스킬 순차 개방.

	public int[] 						m_nStancePassiveID;			// Stance Passive ID.
	public int[]						m_nSpecialAttackID;			// 필드 공격 ID.
	public List< int >					m_nSkillSceneSkillID;
	public List< int >					m_nSkillSceneValue;
	public int							m_nStanceIdle;
	public int							m_nStanceEffect;
	public int							m_nStanceSound;
	public float						m_nStanceComboEffect_Value;
	public int							m_nStanceComboEffect_Max;
	public int							m_nStanceComboDuration;
	public List< eAffectCode >			system_ComboAffect_Code;
}

/// <summary>
/// Final computed stats. Fields marked 0 ~ 100 are percentages.
/// </summary>
public class FactorListInfo    {
	public float						m_nLV_ATTACK;		// Final Value
	public int					itemPhy_Atk;
	public int					item_Atk_Min;
	public int					item_Atk_Max;
	public int					itemOpthy_AtkVal;
	public int					itemOpthy_AtkPer;

	public float						m_fLV_DEFENSE;		// Final Value
	public float						m_fLV_CRITICAL_RATE;// Final Value
	public float						m_fLV_CRITICAL_POWER;// Final Value
	public float						m_nLV_MAX_HP;		// Final
	public float						m_fLV_DEBUFF_RESIST;// Final Value
	public int						rage_Max;
	public int						mana_Max;
	public int						vigor_Max;
	public int						atk_Speed;
	public int						move_Speed;
	public int						vampire;			// 0 ~ 100
	public int						anger_Ratio;		// 분노 시전 Ratio.
	public int						resist_Disable;		// 0 ~ 100
	public int						resist_injury;		// 0 ~ 100
	public int						resist_curse;		// 0 ~ 100
	public int						resist_prevent;		// 0 ~ 100
	public int						shield_defense;
	public int						shield_defenseRate;
	public int						shield_damageDecline;
	public int						mana_Decline;
	public int						skill_CallupRate;
	public int						casting_Speed;
	public float						m_fLV_ACCURACY;
	public float						m_fLV_DODGE;
	public int						projectTile_penetrationRate;
	public int						continousAtk_Rate;
}

/// <summary>
/// Player PvP record; the win and loss counts are kept apart from the streak count.
/// </summary>
public class PlayerPvpInfo
{
	public int						myRank;
	public int						myScore;
	public int						streakWinCount;
	public int						stackedPoint;	// ...지금까지 일단 일종의 상점 포인트
	public int						winCount;
	public int						loseCount;
}
