/*
 * Holds one player's runtime state: currencies, level and rebirth progress, equipment objects, PvP
 * and dungeon counters, and session statistics, mostly as public fields that other code reads and
 * writes directly. Currency changes take two forms: SetGoods and the Add methods apply a delta,
 * while InsertGoods and the Insert methods replace the balance with a total. Only positive gold
 * deltas also feed the session gain counters. Skill IDs marked as avoid-rolling skills are kept in
 * a lazily created private list. Attribute effects are handed to a RebirthLevelAttribute that the
 * constructor builds around this instance.
 */
using UnityEngine;
using System.Collections.Generic;

using blame_messages;

public class PlayerInfo
{
	public const int eMAX_MODE_BUFF_COUNT = 4;	// 미니샵 버프 칸 수 (bMiniShopBuy)
	public string strName = string.Empty;

	public double dNextExp;
	public double gold { get; set; }
	public double coin { get; set; }
    public int pvpTicket{get;set;}
	public long objID;
	public eCharacter jobType;
	public int Team;
	public long level;
	public long m_MaxLevel { get; set; }
	
	public long iHP;
	public long imaxHP;
	public long exp;
	public float GainedExp;
	public int aPoint;
	public string lastResetApointTime;
	public int numOfInventoryExtended; //Inventory Extended
	public string lastLogInTime;
	public int reserrectionSkillIdx;
	/// <summary>
	/// Stays null until AddAvoidSkill first runs, so every reader must check for null before use.
	/// </summary>
	List<int> avoidRollingSkillIdx;

	public readonly int m_nCurSkillCount = 4;
	public long[]		curSkillSlots;
	public EquipedItems		curEquipItems;
	public			Dictionary<ItemData.eITEM_SUB_KIND, GameObject>	equipedItems;

	// 캐릭터 전용 정보.
	public StanceType 	m_eStanceType = StanceType.eST_Melee;

	public 	GameObject		shadowObj;
	
	public Navigation       m_Navigation;
    public GameObject       naviObj;

	public GameObject[]		m_Weapons;				// 무기들
	public GameObject[]		m_MWeapons;				// 무기들

   


	// 캐릭터 전용 정보.
	public PlayerDataInfo		playerDataInfo;
	public FactorListInfo		factorInfo;

	public GameObject		playerObj;		
	public CharacterBase	playerCharBase;

	public GameObject		shieldGuardEffObj;
    public long m_nInventoryMaxSlotCount;
    public long m_nExtendinventorySlotCount;
	
	public Dictionary<int, CinemaDirector.Cutscene> m_SkillCutSceneDic;

    public ItemStatus m_ItemStatus;

	//---------------------------------------------------------------------------
	public PlayerPvpInfo		m_PvpInfo;
	public long				m_MyPvpScore;

	public long				m_SavedVersion;
	//--------------------------------------------
	// 환생 관련
	//--------------------------------------------
	public long				m_RebirthLevel { get;  set; }
	public long				m_RebirthExp { get;  set; }

	public uint				RebornNum_Add;

	public SkillDataInfo.EffectResInfo WarpEffResInfo;

	public uint				RebirthTimes;
	public uint				m_MaxRebirthTimes;

	public bool				hasEnteredRebirthDG=false;
	public int				enterCountRebirthDG;
	public bool				hasEnteredEnchantDG=false;
	public int				enterCountEnchantDG;

	public int 		m_EnchantDGLevel;
	public int 		m_RebirthDGLevel;

	//---------------------------------------------
	// 스탯 최고 레벨
	//---------------------------------------------
	public long				m_StatMaxLv_Base { get;  set; }

	public long				m_StatMaxLv_Gold { get;  set; }

	public long				m_StatMaxLv_Coin { get; set; }
	public double			RebirthStone{ get; set; }

	public int				m_CurFloor;
	public int				m_MaxFloor;

	//--------------------------------
	// 현재 / 누적 : 종료 후 
	//--------------------------------
	public float			m_PlayTime;		public float			m_TotalPlayTime;

	public long				m_KillMonsterCount;		
	public long				m_MaxKillMonsterCount;

	/// <summary>
	/// SetGoods raises both gold counters by the same positive amount, and this class never resets
	/// either of them.
	/// </summary>
	public double			m_GainGold;				public double			m_MaxGainGold;		
	/// <summary>
	/// SetGoods does not update these coin counters, even for coin deltas.
	/// </summary>
	public double			m_GainCoin;				public double			m_MaxGainCoin;		

    public float gainRate_gold;
    public float gainRate_coin;

    public byte m_FloorJumpingCount { get; set; }

    public double EnchantStone{ get; set; }

    public double ImmotalStone { get; set; }

    public double TicketBossDG { get; set; }
    
    public int firstPet_Index;

	/// <summary>
	/// Treats value as a delta, so a negative value spends. For gold, only a positive value also
	/// raises m_GainGold and m_MaxGainGold. For example, +500 raises all three, while -200 lowers
	/// only gold. Reward types other than gold and coin fall through the switch and change nothing.
	/// </summary>
	public void SetGoods(RewardType rType, double value)
	{
		switch (rType) {
		case RewardType.eRT_GOLD:			gold += value; 
			if( value > 0.0  ) { m_GainGold += value; m_MaxGainGold += value; }
                break;
		case RewardType.eRT_COIN:			coin += value; break;

		}
	}

	/// <summary>
	/// Replaces the balance with an absolute total and leaves the gain counters alone. Reward types
	/// other than gold and coin change nothing.
	/// </summary>
	public void InsertGoods(RewardType rType, double value)
	{
		switch (rType) {
		case RewardType.eRT_GOLD:			gold = value;				break;
		case RewardType.eRT_COIN:			coin = value;				break;
		}
	}

	/// <summary>
	/// Adds a delta, whereas InsertRebirthStone replaces the whole balance.
	/// </summary>
	public void AddRebirthStone(double value)
	{
		RebirthStone += value;
	}

	public void InsertRebirthStone(double totalValue)
	{
		RebirthStone = totalValue;
	}

	/// <summary>
	/// Adds a delta, whereas InsertEnchantStone replaces the whole balance.
	/// </summary>
	public void AddEnchantStone(double value)
	{
		EnchantStone += value;
	}

	public void InsertEnchantStone(double totalValue)
	{
		EnchantStone = totalValue;
	}
    
    public void InsertImmotalStone(double totalValue)
    {
        ImmotalStone = totalValue;
    }

	public void InsertTicketBossDG(double totalValue)
	{
		TicketBossDG = totalValue;
	}

	public int MySkillPoint;
	public int MyTotalSkillPoint;

	/// <summary>
	/// Creates the list on first use. A repeated ID is stored again rather than rejected.
	/// </summary>
	public void AddAvoidSkill(int p_iSkillID)
	{
		if (avoidRollingSkillIdx == null)
		{
			avoidRollingSkillIdx = new List<int>();
		}

		avoidRollingSkillIdx.Add(p_iSkillID);
	}

	/// <summary>
	/// Scans the whole list even after a match. If the list is null or empty, the result is false.
	/// </summary>
	public bool IsAvoidSkill(int p_iSkillID)
	{
		bool bResult = false;

		if (avoidRollingSkillIdx != null)
		{
			for (int i = 0; i < avoidRollingSkillIdx.Count; ++i)
			{
				if (avoidRollingSkillIdx[i] == p_iSkillID)
				{
					bResult = true;
				}
			}
		}		

		return bResult;
	}

	/// <summary>
	/// These dictionaries are created together with the object, so they start out empty rather than
	/// null.
	/// </summary>
	public Dictionary<int, PotionData>		myPotionDic			=	new Dictionary<int, PotionData>();		
	public Dictionary<int, ShopData>		myShopPurchaseDic	=	new Dictionary<int, ShopData>();		//상점구입 정보
	public Dictionary<int, long>			purchasedShopInfoDic=	new Dictionary<int, long>();

	public Dictionary<int, List<SummonSlotData>> m_SummonSlotGroup = new Dictionary<int, List<SummonSlotData>>();

    public double m_PvpAttackPower;

    public long m_lRebirthFloor; //마지막 보스 체크 층수
    
    private RebirthLevelAttribute m_kRebirthLevelAttribute;
    /// <summary>
    /// The attribute helper receives this instance, so it exists before any UpdateAttributeAffect
    /// or GetAttributeAffect call can reach it.
    /// </summary>
    public PlayerInfo()
    {
        m_kRebirthLevelAttribute = new RebirthLevelAttribute(this);
    }
    public void UpdateAttributeAffect()
    {
        m_kRebirthLevelAttribute.UpdateAttributeAffect();
    }
    /// <summary>
    /// Forwards the lookup to the helper built in the constructor.
    /// </summary>
    public AttributeAffect GetAttributeAffect(EAttributeAffect eAttributeAffect)
    {
        return m_kRebirthLevelAttribute.GetAttributeAffect(eAttributeAffect);
    }
}
