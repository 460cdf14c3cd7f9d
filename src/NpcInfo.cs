using System.Collections.Generic;
using UnityEngine;
using System;

public class NpcInfo
{
	public class NpcModelList
	{
		public uint Index;                       // NPC번호
		public string Model_Prefabs_Name;              // 오브젝트 파일명
		public string Model_Data_route;              // 오브젝트 경로
	}

	public class NpcProp
	{
		public uint Npc_Code;			//NPC 고유번호
		/// <summary>
		/// Only code in the same assembly can set this; other code can only read it.
		/// </summary>
		public string Npc_ID{get;internal set;}			//NPC ID
		public string Npc_NameID;		//이름 string 아이디
		public float Npc_Scale;           // 출력 Scale

		public uint Npc_ArcheType;          //NPC 종류
		public eNPC_BATTLE_TYPE Battle_Type;             //전투형 주변형 평화형
		public uint Npc_Size;
		public eNPC_TYPE Npc_Type;             // NPC 종류
		public eNPC_CLASS Npc_Class;            // NPC 등급
		public uint Att_Cancel;                // 공격 캔슬 가능
		public uint Hit_Ani;                   // 피격 액션표시
		public uint Target_Ruling;             // 타겟 제어
		public float Npc_Level;                 // NPC level

		/// <summary>
		/// Both stay null until assigned, so check for null before use.
		/// </summary>
		public EquipedItems curSummonEquipItems = null ;
		public ItemStatus summonItemStatus = null ;

		// 경험치, 보상
		public uint Npc_Exp;
		/// <summary>
		/// Starts as an empty list, so it can be enumerated without a null check even when no drops
		/// are loaded.
		/// </summary>
		public List<DropItemInfo> DropItemInfos = new List<DropItemInfo>();
		public uint Drop_Id;
		public uint Drop_Count;

		//인식형
		public eTargetState Identity_Fnd;      // 인식형 선공형
		public uint Npc_Search;                    // 감지 여부
		public uint Search_Range;                // 감지 범위 (출발지점 기준)
		public uint Free_Activity;                 // 자율행동여부
		public uint Patrol_Link_Id;                // 순찰경로 idx
		public uint First_Agro;                    // 최초 선공

		//아군 무장
		public uint Family_Group;                  // 이놈이 소속된 패밀리 그룹 판단

		//전투 무장                          
		public int[] Enemy_Group;                   // 적대적인 타입
		public uint Ai_Type;                   // AI 종류
		public uint Ai_Pattern_id;             // 패턴ID
		public uint Time_Trigger_id;           // 체크주기
		public float Dead_Zone;           // 사망판정 반경
		public float Alert_Distance_Min;  // 경계반경 MIN
		public float Alert_Distance_Max;  // 경계반경 MAX

		public uint Npc_Attack_Min;				// 공격속성 MIN
		public uint Npc_Attack_Max;				// 공격속성 MAX
		public float[] Att_CoolTime;				// 공격 쿨타임
		public uint Casting_Speed;					// 캐스팅 속도

		//이동속도
		public float Walk_Speed;                  // 걷기속도
		public float Run_Speed;                   // 달리기 속도
		public float Att_Speed;                   // 공격속도

		public float Default_Walk_Speed;                  // 걷기속도
		public float Default_Run_Speed;                   // 달리기 속도
		public float Default_Att_Speed;                   // 공격속도

		//전투설정
		public int		Npc_Att_Min;				// 근거리 공격력 MIN
		public int		Npc_Att_Max;				// 근거리 공격력 MAX
		/// <summary>
		/// These two lists are not initialised here, unlike DropItemInfos, so they stay null until
		/// assigned.
		/// </summary>
		public List<int> link_SkillCode ;
		public List<int> link_SkillRate;

		public int[] Npc_skill_Id;				// 스킬 고유번호
		public float		Npc_Def;					// 방어력

		public uint		Max_Hp;						// HP
		public uint		Hp_Recovery;				// HP 회복력
		public uint		Hp_Absorb;					// HP 흡수력
		public float	Critical_Rate;				// 크리티컬 확률
		public float	Critical_Power;				// 크리티컬로 인한 추가 대미지 량
		public float	Accuracy_Rate;				// 명중률
		public float	Dodge_Rate;					// 회피율
		public float	DeBuffResist;				// 디버프 저항력
		/// <summary>
		/// Stored as a byte, so the value is limited to 0 through 255.
		/// </summary>
		public byte	BattleLVValue;				// 전투력 측정

		//사망 효과
		public int Die_Effect_Idx;					//Effect Index
		public GameObject Die_EffectObj;           // Effect 연출 Object

		//소환 이펙트
		public int SpawnEff;	//Effct Index
		public SkillDataInfo.EffectResInfo SpawnEffResInfo;


		//보스 몬스터 밸런스.
		public float Att_Revision;
		public float HP_Revision;

		//몬스터능력치 계산용.
		public float		 Npc_AttackValue;				// 근거리 공격력 
		public float		 Npc_DefenseValue;					// 방어력

		public float		Npc_HPValue;					// HP
		public float		Npc_ExpValue;					// 경험치
		public float		AttackBase;
		public float		DefenseBase;
		public float		HPBase;
		public float		ExpBase;
		public float		ExpCorrec;
		public bool		Summon_Check_Die;				// 부활 가능 여부
		public bool		Summon_Check_equip;				// 장착 가능 여부
		public bool		Summon_Check_Acquire;				// 획득 가능 여부
		public bool		Summon_Check_isAcquire;			//폰 획득 가능 여부
		public string	Summon_IconPathName;				// 아이콘 이미지
		public string	Summon_SkillIconName;
		public int		Summon_nCount;						// 보유량
		public int		Summon_nContentIndex;			// 포션 index
		/// <summary>
		/// These three indexes start at -1 rather than 0, so an unassigned entry is not mistaken
		/// for slot 0.
		/// </summary>
		public int		Summon_EquipIndex = -1;			// Equip index
		public int		Summon_EquipSlotGroupIndex = -1;	// 소환수 Slotgroupindex
		public int		Summon_EquipObjIndex = -1;			// 소환수 Equip index
		public int		Grade;								// 다음등급
		public float	Summon_MenuScale;					// 메뉴에서 보여질 이미지 스케일
		public float		Summon_Size;							// 캐릭터크기
		public uint		Summon_Type;			// 소환수 타입
		/// <summary>
		/// Starts empty, so an NPC with no summon options has an empty list rather than null.
		/// </summary>
		public List<SummonPropetyOptions> SummonPropety = new List<SummonPropetyOptions>();

		public int Summon_EnchantLevel;
		public int Summon_EnchantLevelMax;
		public uint SummonExpLevel;
		public double SummonExp;
		public double SummonLevelMaxExp;

		public int Summon_NextGradePieceCount;
		public string Summon_TwoStartHis;
		public string Summon_ThreeStartHis;
		public string Summon_FourStartHis;
		public string Summon_FiveStartHis;

		public float medalAbility;
		/// <summary>
		/// Both lists stay null until assigned; check for null before reading them.
		/// </summary>
		public List<int> m_PatternList = null;
		public List<int> m_NewPatternSkillId = null;

		/// <summary>
		/// Starts empty, so lookups and adds work before any link skill is loaded.
		/// </summary>
		public Dictionary<int, SummonPropetyLinkskill> _SummonPropetyLinkskill = new Dictionary<int, SummonPropetyLinkskill>();
	}

	public class NpcStateAction
	{
		public string filePath;
		public string name;
	}

	public class NpcArrangement
	{
		public int index;
		public int group_Idx;
		public int npc_idx;
		/// <summary>
		/// Both start as zero vectors, the origin with no rotation, until a placement record sets
		/// them.
		/// </summary>
		public Vector3 point = new  Vector3();
		public Vector3 eulerAngles =new Vector3();
	}

	public class NpcAIData
	{
		public int index;
		public int maxCount;
		public int trigger_type;
		public int trigger_check_01;
		public int trigger_check_02;
		public int condition_type;
		public int condition_check_01;
		public int condition_check_02;
		public int action_type;
		public int action_value_01;
		public int action_rate_01;
		public int action_value_02;
		public int action_rate_02;
		public int action_value_03;
		public int action_rate_03;
	}

	public class NpcDropData
	{
		public int IndexGroup;
		public int DropRate;
		public eDROP_TYPE DropType;         // 보상금 종류 INFO_ID : 102
		public int DropRewardGroupID;                  // 보상금 펏수 / 그룹 : 102 / 개별 : 500
		public int ValueCnt_Min;        // 지급수 MIN - 그룹( PERCENT : 102 , RANDOM : 201) / 개별 idx (500)
		public int ValueCnt_Max;        // 지급수 MAX
	}

	public class SummonPropetyOptions
	{
		public eAffectCode AffectCode;
		public double Value;
		public int Start_Rate;						//발동확률
		public float Damage_Value;						// 증가량
		public float DwellTime;						// 지속시간
		public float DamageSecond;						// 초당데미지
	}

	public class SummonPropetyLinkskill
	{
		public int skillcode;						//발동스킬
		public int Start_Rate;						//발동확률
		public float Damage_Value;						// 증가량
		public float DwellTime;						// 지속시간
		public float DamageSecond;						// 초당데미지
		public eAffectCode AffectCode;

		/// <summary>
		/// Copies the option's fields once, so later changes to the option do not reach this
		/// object. A null option throws a NullReferenceException here.
		/// </summary>
		public SummonPropetyLinkskill(SummonPropetyOptions a_kSummonProperty)
		{
			// Value is a double, so this cast drops any fraction toward zero; for example, 1001.7
			// becomes skill code 1001.
			skillcode = (int)a_kSummonProperty.Value;
			Start_Rate = a_kSummonProperty.Start_Rate;
			Damage_Value = a_kSummonProperty.Damage_Value;
			DwellTime = a_kSummonProperty.DwellTime;
			DamageSecond = a_kSummonProperty.DamageSecond;
			AffectCode = a_kSummonProperty.AffectCode;
		}
	}

}
