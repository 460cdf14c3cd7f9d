/*
 * Holds the item and reward rules that run during play. It turns table rows into drop rolls, item
 * indexes, level-up prices and per-level item stats, and it applies experience, level-ups, dungeon
 * entry and exit, jewels and summon party buffs. LoadItemLvUpFactor fills the factor properties
 * that GetItemPrice and the GetLevelUp_* methods read, so it must run before any price or stat is
 * computed. Drops go from SetNpcDropReward through the weighted pickers and either credit gold
 * locally or send a drop request over the network. Most methods read the local player from
 * PlayerManager's MYPLAYER_INDEX slot and update totals kept on InGameManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameItemManager : ObteVex.IxbeTra
{
	public const long ITEM_UNIQUEIDBOX_EMPTY_INDEX	= -100;
	public const long ITEM_UNIQUEIDBOX_REMOVE_INDEX	= -1;

	public bool m_bUseUniqueIDCount = false; // 유니크한 ID(인덱스)를 사용할 것인가?

	private static InGameItemManager	m_Instance = null;
	/// <summary>
	/// Lazily creates the single instance on first access. When MainManager exists it is added as a
	/// component on the object CreateManager returns; otherwise it is built with new, so Unity
	/// messages such as Start only run in the first case.
	/// </summary>
	public static InGameItemManager instance
	{
		get
		{
			// The (object) cast tests for a real null reference, while the plain == uses Unity's
			// overloaded equality, which also reports a destroyed object as null. That second test
			// only counts while MainManager.instance exists, so a destroyed component is recreated
			// only in that case.
			if( (object)m_Instance == null || (MainManager.instance != null && m_Instance == null) )
			{
				if( MainManager.instance != null )
				{
                    m_Instance = ObteVex.IxbeTra.CreateManager(typeof(InGameItemManager).Name).AddComponent<InGameItemManager>();
				}
				else
				{
					m_Instance = new InGameItemManager();
				}
			}
			return m_Instance;
		}
	}

    /// <summary>
    /// This and every float property down to Stat_Add_QuotValue are filled from row 0 of the
    /// level-up factor table by LoadItemLvUpFactor. Before that call they are all 0, so prices come
    /// out as 0 and GetLevelUp_* returns only the passed base value.
    /// </summary>
    private float Attack_Value
    {
        get;
        set;
    }

    private float Defense_Value
    {
        get;
        set;
    }

    private float HP_Value
    {
        get;
        set;
    }

    private float Attack_Quot
    {
        get;
        set;
    }

    private float Defense_Quot
    {
        get;
        set;
    }

    private float HP_Quot
    {
        get;
        set;
    }

    private float LevelUp_Quot
    {
        get;
        set;
    }

    private float LevelUp_Norm
    {
        get;
        set;
    }
    
    private float Weapon_Atk_Rate
    {
        get;
        set;
    }

    private float Weapon_LvUp_Cost
    {
        get;
        set;
    }

    private float SubWeapon_Atk_Rate
    {
        get;
        set;
    }

    private float SubWeapon_LvUp_Cost
    {
        get;
        set;
    }

    private float Helmet_Def_Rate
    {
        get;
        set;
    }

    private float Helmet_HP_Rate
    {
        get;
        set;
    }

    private float Helmet_LvUp_Cost
    {
        get;
        set;
    }

    private float Armor_Def_Rate
    {
        get;
        set;
    }

    private float Armor_HP_Rate
    {
        get;
        set;
    }

    private float Armor_LvUp_Cost
    {
        get;
        set;
    }

    private float Pants_Def_Rate
    {
        get;
        set;
    }

    private float Pants_HP_Rate
    {
        get;
        set;
    }

    private float Pants_LvUp_Cost
    {
        get;
        set;
    }

    private float Shoes_Def_Rate
    {
        get;
        set;
    }

    private float Shoes_HP_Rate
    {
        get;
        set;
    }

    private float Shoes_LvUp_Cost
    {
        get;
        set;
    }

    private float Glove_Def_Rate
    {
        get;
        set;
    }

    private float Glove_HP_Rate
    {
        get;
        set;
    }

    private float Glove_LvUp_Cost
    {
        get;
        set;
    }

    private float Attack_Norm_General
    {
        get;
        set;
    }

    private float Attack_Norm_Premium
    {
        get;
        set;
    }

    private float Attack_Norm_Rare
    {
        get;
        set;
    }

    private float Attack_Norm_Hero
    {
        get;
        set;
    }

    private float Attack_Norm_Ancient
    {
        get;
        set;
    }

    private float Attack_Norm_Legend
    {
        get;
        set;
    }

    private float Attack_Norm_Myth
    {
        get;
        set;
    }

    private float Attack_Norm_Immortal
    {
        get;
        set;
    }

    private float Defense_Norm_General
    {
        get;
        set;
    }

    private float Defense_Norm_Premium
    {
        get;
        set;
    }

    private float Defense_Norm_Rare
    {
        get;
        set;
    }

    private float Defense_Norm_Hero
    {
        get;
        set;
    }

    private float Defense_Norm_Ancient
    {
        get;
        set;
    }

    private float Defense_Norm_Legend
    {
        get;
        set;
    }

    private float Defense_Norm_Myth
    {
        get;
        set;
    }

    private float Defense_Norm_Immortal
    {
        get;
        set;
    }

    private float Hp_Norm_General
    {
        get;
        set;
    }

    private float Hp_Norm_Premium
    {
        get;
        set;
    }

    private float Hp_Norm_Rare
    {
        get;
        set;
    }

    private float Hp_Norm_Hero
    {
        get;
        set;
    }

    private float Hp_Norm_Ancient
    {
        get;
        set;
    }

    private float Hp_Norm_Legend
    {
        get;
        set;
    }

    private float Hp_Norm_Myth
    {
        get;
        set;
    }

    private float Hp_Norm_Immortal
    {
        get;
        set;
    }

    private float Premium_Ratio
    {
        get;
        set;
    }

    private float Rare_Ratio
    {
        get;
        set;
    }

    private float Hero_Ratio
    {
        get;
        set;
    }

    private float Ancient_Ratio
    {
        get;
        set;
    }

    private float Legend_Ratio
    {
        get;
        set;
    }

    private float Myth_Ratio
    {
        get;
        set;
    }

    private float Immortal_Ratio
    {
        get;
        set;
    }

    private float Immortal_EnchantBase
    {
        get;
        set;
    }

    private float AddStat_Lv_Grade
    {
        get;
        set;
    }

    private float Stat_Add_QuotValue
    {
        get;
        set;
    }

    /// <summary>
    /// Set only when a boss drops gold in SetNpcDropReward, and read through getBossDropGoldNum;
    /// nothing shown clears it, so it keeps the last boss gold amount.
    /// </summary>
    double m_fBossDropGoldNum
    {
        get;
        set;
    }

    public double getBossDropGoldNum()
    {
        return m_fBossDropGoldNum;
    }

    /// <summary>
    /// These three are public to read but only LoadItemLvUpFactor writes them, from the same row 0
    /// as the private factors.
    /// </summary>
    public float SellPrice_Quot
    {
        get;
        private set;
    }

    public float Damage_Range_Min
    {
        get;
        private set;
    }

    public float Damage_Range_Max
    {
        get;
        private set;
    }

    /// <summary>
    /// Assigned in Start and used by GainExp to scale experience before the hot-time multiplier.
    /// </summary>
    private IncreasementData m_kIncreasementData;

    
    void Start()
    {
        m_kIncreasementData = FixedPriceManager.Instance;
    }

    #region NpcDropInGame
    /// <summary>
    /// Computes the gold for one drop. It rolls a count within the row's min/max, builds a percent
    /// gold bonus from player, item, attribute and summon sources, and scales by the current floor
    /// through the log and power terms below. Both indexes must point at an existing row of
    /// m_NpcDropDataDic.
    /// </summary>
    double GetDropGoldNum(int npcDropIdx, int dropIdx, eNPC_TYPE type = eNPC_TYPE.eNONE)
    {
        double drop = 0;

        PlayerInfo player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
        // Random.Range with int bounds excludes the upper bound, so the +1 makes ValueCnt_Max a
        // possible roll; with min 5 and max 8 the roll is 5 to 8.
        int val = Random.Range(CDataManager.m_NpcDropDataDic[npcDropIdx][dropIdx].ValueCnt_Min, CDataManager.m_NpcDropDataDic[npcDropIdx][dropIdx].ValueCnt_Max + 1);

		// 재화 획득 보상 효과 계수
		float buffFactor = 1f;

		// 재화 획득 보상 획득 효과 플레이어, 펫, 아이템에 따라 다른 계수가 붙어야함
		float freeItemBuff = player.m_ItemStatus.GetAffectValue(eAffectCode.GOLD_GAIN_RATIO);

		AttributeAffect augBuff = player.GetAttributeAffect(EAttributeAffect.GOLD_GAIN_RATIO);
		// Sums three percent bonuses; AdditiveInGameBuff then adds the summon's gold bonus to the
		// same value through ref.
		double jolaAffect = player.gainRate_gold + freeItemBuff + augBuff.Value;


        ISummonAbilities summonAbility = PlayerManager.instance.GetPlayerSummonAbilities();
        summonAbility.AdditiveInGameBuff(ref jolaAffect, ESummonAbilityInGameBuff.GET_GOLD_RATIO);

		// The summed bonus is a percentage, so 50 gives a factor of 1.5 and 0 leaves gold
		// unchanged.
		buffFactor = (float)(1 + jolaAffect / 100);

		float prefactor = 0.9f;
		float floor = 1 + player.m_CurFloor / 30;
		float pow = UtilManager.instance.CalcPow(floor, prefactor);

        switch (type)
        {
            case eNPC_TYPE.eMONSTER:
                drop = val * pow * 0.3f * buffFactor * prefactor;
                break;
        }

		float laifuns;
		float floorFactor;
		float quarterValue;

		// The squared floor grows the log term with the floor; on floor 10 with val 10 it is
		// log10(110), about 2.04.
		laifuns = Mathf.Log10(val + player.m_CurFloor * player.m_CurFloor);
		// floorFactor goes through CalcPow with the 0.9 exponent, so the floor term rises more
		// slowly than the floor itself.
		floorFactor = UtilManager.instance.CalcPow((1f+player.m_CurFloor/30*0.05f), prefactor);
		quarterValue = val * 0.25f;

		// Example: val 10 on floor 0 gives log10(10) = 1, quarterValue = 2.5 and floorFactor = CalcPow(1, 0.9).
		// With buffFactor 1, the drop is (2.5 + 3) * floorFactor.
		drop = (laifuns * quarterValue + 3f) * floorFactor * buffFactor;
        return drop;
    }

    /// <summary>
    /// Records one goods drop. Gold is credited through UserManager for every NPC class, while only
    /// non-boss NPCs also get a DropItemInfo added to their own drop list at the given position.
    /// </summary>
    void SetGoodsDrop(blame_messages.RewardType brType, eREWARD_TYPE rType, double goodsNum, Vector3 myPos, NpcInfo.NpcProp npcProp)
    {
        if (npcProp.Npc_Class != eNPC_CLASS.eBOSS)
        {
            npcProp.DropItemInfos.Add(new DropItemInfo(rType, myPos, 0, goodsNum));
        }
        if (brType == blame_messages.RewardType.GOLD)
        {
            UserManager.instance.SetGoods(brType, goodsNum);
        }
    }

    /// <summary>
    /// Weighted pick. The DropRate values are summed in order and the first row whose running total
    /// reaches randRate wins. With rates 3000, 5000 and 2000 and a roll of 7500, the totals are
    /// 3000 and then 8000, so index 1 is returned.
    /// </summary>
    int GetDropIndexInGroup(int npcDropIdx, int randRate)
    {
        int totalRate = 0;

        for(int i = 0; i < CDataManager.m_NpcDropDataDic[npcDropIdx].Count; i++)
        {
            totalRate += CDataManager.m_NpcDropDataDic[npcDropIdx][i].DropRate;

            if(randRate <= totalRate)
            {
                return i;
            }
        }

        // Reached only when randRate is larger than the sum of every DropRate in the group.
        return -1;
    }

    /// <summary>
    /// Same running-total pick as GetDropIndexInGroup, but over the slotRate of the random box
    /// group; it returns -1 when the roll exceeds the total.
    /// </summary>
    int GetRandomBoxIndexInGroup(int groupID, int randRate)
    {
        int totalRate = 0;

        for(int i = 0; i < CDataManager.m_RandomBoxDataDic[groupID].Count; i++)
        {
            totalRate += CDataManager.m_RandomBoxDataDic[groupID][i].slotRate;

            if(randRate <= totalRate)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns idx if the player's current floor meets that slot's limitStage. Otherwise it walks
    /// down to the nearest lower slot the floor allows. With limitStage 0, 10 and 20, floor 15 and
    /// idx 2, slot 2 fails and slot 1 is returned; -1 means no slot down to 0 qualifies.
    /// </summary>
    int GetRealIndex(int groupID, int idx)
    {
        PlayerInfo player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

        //정상적으로 들어 왔을 때
        if(player.m_CurFloor >= CDataManager.m_RandomBoxDataDic[groupID][idx].limitStage)
        {
            return idx;
        }

        //잘못된 값이 들어 왔을 때 인덱스를 낮춰가며 가장 높은 인덱스의 값을 찾아낸다
        for (int i = idx-1; i >= 0; i--)
        {
            if (player.m_CurFloor >= CDataManager.m_RandomBoxDataDic[groupID][i].limitStage)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Builds a numeric item index by joining decimal fields as text and parsing the result. Random
    /// fields make two calls with the same slot give different indexes.
    /// </summary>
    uint MakeItemIndexFromRandomBox(int groupID, int rBoxIdx)
    {
        uint itemIdx = 0;

        string idxStr;

        if (CDataManager.m_RandomBoxDataDic[groupID][rBoxIdx].itemType == 3)
        {
            int idx2 = Random.Range(0, 10);
            uint idx3 = 8 - CDataManager.m_RandomBoxDataDic[groupID][rBoxIdx].itemGrade;
            // For itemType 3 the index is "210", one random digit from 0 to 9, then 8 minus
            // itemGrade; digit 4 with grade 2 gives "21046", so 21046.
            idxStr = "210" + idx2.ToString() + idx3.ToString();
        }
        else
        {
            // For other types the first field is the numeric value of the local player's jobType
            // enum.
            int job = (int)PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType;

            string idx1 = job.ToString();
            string idx2 = "0" + CDataManager.m_RandomBoxDataDic[groupID][rBoxIdx].itemTier;
            int idx3 = Random.Range(1, 8);
            string idx4 = "0" + idx3.ToString();

            idx3 = Random.Range(1, 4);
            string idx5 = "0" + idx3.ToString();

            string idx6 = "0" + (8 - CDataManager.m_RandomBoxDataDic[groupID][rBoxIdx].itemGrade).ToString();

            // Each later field gets one leading "0", so single-digit values make two-character
            // fields. Job 1, tier 3, rolls 5 and 2, and grade 6 give "1"+"03"+"05"+"02"+"02",
            // which parses to 103050202.
            idxStr = idx1 + idx2 + idx4 + idx5 + idx6;
        }

        // uint.Parse throws if the joined text is not a number that fits in a uint.
        itemIdx = uint.Parse(idxStr);

        return itemIdx;
    }

    /// <summary>
    /// Rolls 1 to 100 and returns the first option of the group whose running OptionRate total
    /// reaches the roll. OptionRate is truncated to int before it is added.
    /// </summary>
    ItemData.ItemOptionData GetItemOptionData(uint grpIdx)
    {
        int randRate = UnityEngine.Random.Range(1, 101);
        int totalRate = 0;

        for (int i = 0; i < CDataManager.m_ItemOptionDataDic[grpIdx].Count; i++)
        {
            totalRate += (int)CDataManager.m_ItemOptionDataDic[grpIdx][i].OptionRate;

            if (randRate <= totalRate)
            {
                return CDataManager.m_ItemOptionDataDic[grpIdx][i];
            }
        }

        // Null when the group's rates add up to less than the roll, for example a group summing to
        // 80 and a roll of 95.
        return null;
    }

	#endregion

	#region AboutItemStatus
	/// <summary>
	/// 아이템 레벨업 수식에 의한 계수를 읽어옴
	/// </summary>
	public void LoadItemLvUpFactor()
    {
        // Every value is read from row 0 of the table; this must run before GetItemPrice,
        // GetLevelUpPrice, GetItemGradeRatio or any GetLevelUp_* call.
        Attack_Quot = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_QUOT(0);
        Defense_Quot = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_QUOT(0);
        HP_Quot = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHP_QUOT(0);

        Attack_Norm_General = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_GENERAL(0);
        Attack_Norm_Premium = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_PREMIUM(0);
        Attack_Norm_Rare = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_RARE(0);
        Attack_Norm_Hero = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_HERO(0);
        Attack_Norm_Ancient = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_ANCIENT(0);
        Attack_Norm_Legend = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_LEGEND(0);
        Attack_Norm_Myth = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_MYTH(0);
        Attack_Norm_Immortal = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_IMMORTAL(0);

        Defense_Norm_General = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_GENERAL(0);
        Defense_Norm_Premium = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_PREMIUM(0);
        Defense_Norm_Rare = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_RARE(0);
        Defense_Norm_Hero = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_HERO(0);
        Defense_Norm_Ancient = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_ANCIENT(0);
        Defense_Norm_Legend = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_LEGEND(0);
        Defense_Norm_Myth = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_MYTH(0);
        Defense_Norm_Immortal = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_IMMORTAL(0);

        Hp_Norm_General = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_GENERAL(0);
        Hp_Norm_Premium = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_PREMIUM(0);
        Hp_Norm_Rare = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_RARE(0);
        Hp_Norm_Hero = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_HERO(0);
        Hp_Norm_Ancient = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_ANCIENT(0);
        Hp_Norm_Legend = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_LEGEND(0);
        Hp_Norm_Myth = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_MYTH(0);
        Hp_Norm_Immortal = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_IMMORTAL(0);

        LevelUp_Quot = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetLEVELUP_QUOT(0);
        LevelUp_Norm = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetLEVELUP_NORM(0);

        Weapon_Atk_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetWEAPON_ATK_RATE(0);
        Weapon_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetWEAPON_LVUP_COST(0);

        SubWeapon_Atk_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetSUBWEAPON_ATK_RATE(0);
        SubWeapon_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetSUBWEAPON_LVUP_COST(0);

        Helmet_Def_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHELMET_DEF_RATE(0);
        Helmet_HP_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHELMET_HP_RATE(0);
        Helmet_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHELMET_LVUP_COST(0);

        Armor_Def_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetARMOR_DEF_RATE(0);
        Armor_HP_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetARMOR_HP_RATE(0);
        Armor_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetARMOR_LVUP_COST(0);

        Pants_Def_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetPANTS_DEF_RATE(0);
        Pants_HP_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetPANTS_HP_RATE(0);
        Pants_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetPANTS_LVUP_COST(0);

        Shoes_Def_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetSHOES_DEF_RATE(0);
        Shoes_HP_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetSHOES_HP_RATE(0);
        Shoes_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetSHOES_LVUP_COST(0);

        Glove_Def_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetGLOVE_DEF_RATE(0);
        Glove_HP_Rate = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetGLOVE_HP_RATE(0);
        Glove_LvUp_Cost = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetGLOVE_LVUP_COST(0);

        Damage_Range_Min = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDAMAGE_RANGE_MIN(0);
        Damage_Range_Max = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetDAMAGE_RANGE_MAX(0);

        Attack_Value = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetBASE_ATTACK_VALUE(0);
        Defense_Value = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetBASE_DEFENSE_VALUE(0);
        HP_Value = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetBASE_HP_VALUE(0);

        SellPrice_Quot = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetSELL_COST_COEFF(0);

        Premium_Ratio = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetPREMIUM_RATIO(0);
        Rare_Ratio = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetRARE_RATIO(0);
        Hero_Ratio = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetHERO_RATIO(0);
        Ancient_Ratio = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetANCIENT_RATIO(0);
        Legend_Ratio = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetLEGEND_RATIO(0);
        Myth_Ratio = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetMYTH_RATIO(0);
        Immortal_Ratio = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetIMMORTAL_RATIO(0);

        Immortal_EnchantBase = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetIMMORTAL_ENCHANT_BASE(0);

        AddStat_Lv_Grade = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetADDSTAT_LV_GRADE(0);

        Stat_Add_QuotValue = CExcelData_ITEM_LV_UP_FACTOR_DATA.instance.ITEM_LV_UP_FACTOR_DATABASE_GetSTAT_ADD_QUOTVALUE(0);
    }

	/// <summary>
	/// 레벨업 가격 계산
	/// </summary>
	/// <param name="itemData">아이템데이터</param>
	/// <returns>레벨업 가격</returns>
	public double GetLevelUpPrice(ItemData itemData)
	{
		PlayerInfo player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

		// The price shown is the cost of reaching the next level, so the current enchantLevel plus
		// one is priced.
		int newLv = itemData.enchantLevel + 1;
		double tmpPrice = GetItemPrice(itemData, newLv);

        // The reduction is a percentage; a base price of 1000 with a 20 reduction gives 1000 * 0.8
        // = 800.
        double discount = 1f - player.m_ItemStatus.GetAffectValue(eAffectCode.ITEM_UPGRADEPRICE_REDUCE) / 100f;
		double price = tmpPrice * discount;

		// A reduction of 100 or more, or a zero base price, would make the price zero or negative,
		// so 1 is the floor.
		if (price <= 0)
			price = 1;

		return price;
	}

	/// <summary>
	/// 아이템 레벨별 가격 계산
	/// 이니시캐시 가격체크 혹은 아이템 가격체크캐시 등으로 사용
	/// </summary>
	/// <param name="itemData">아이템데이터</param>
	/// <param name="level">확인하고자 하는 아이템 레벨</param>
	/// <returns>아이템 가격</returns>
	public double GetItemPrice(ItemData itemData, int level)
	{
		// Widened to long before the Immortal base is added; the base only feeds the power term,
		// while the 50-level interval below still uses the raw level.
		long n64Level = level;

		// 신화이하 아이템은 밸런성 패치가 일괄적으로 적용되는데, 불멸에게는 베이스값을 부여한다.
		if (itemData.Grade == ItemData.eGRADE.IMMORTAL)
			n64Level += (long)Immortal_EnchantBase;

		float itemCost = 0f;

		// 현재 주어진 강화수치에서의 가격레벨 계산
		float floatingLvCost = UtilManager.instance.CalcPow(n64Level, LevelUp_Quot);

		// Sub kinds not listed here leave itemCost at 0, which makes the returned price 0.
		switch (itemData.ItemSubKind)
		{
			case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
				itemCost = Weapon_LvUp_Cost;
				break;
			case ItemData.eITEM_SUB_KIND.HAND_LEFT:
				itemCost = SubWeapon_LvUp_Cost;
				break;
			case ItemData.eITEM_SUB_KIND.HELMET:
				itemCost = Helmet_LvUp_Cost;
				break;
			case ItemData.eITEM_SUB_KIND.CHEST:
				itemCost = Armor_LvUp_Cost;
				break;
			case ItemData.eITEM_SUB_KIND.PANTS:
				itemCost = Pants_LvUp_Cost;
				break;
			case ItemData.eITEM_SUB_KIND.SHOES:
				itemCost = Shoes_LvUp_Cost;
				break;
			case ItemData.eITEM_SUB_KIND.GLOVES:
				itemCost = Glove_LvUp_Cost;
				break;
		}

		int intevalLevel = 50;
		float intevalCostRate = 2.5f;

		// The factor uses integer division: levels 0 to 49 keep 1, 50 to 99 give 2.5, 100 to 149
		// give 5.0, so level 120 is priced 5 times the CalcPow curve.
		float intevalCostFactor = 1f;
		// 강화50 간격으로 곱해지는 계수 2.5
		if (level / intevalLevel >= 1)
		{
			intevalCostFactor = intevalCostRate * (level / intevalLevel);
		}

		// 레벨업 가격 = 계수 * 가격레벨 * 장비비용 * 50간격당 2.5배
		return (LevelUp_Norm * floatingLvCost * itemCost * intevalCostFactor);
	}

	/// <summary>
	/// 아이템 레벨 별 아이템 등급 가중치 값
	/// </summary>
	/// <param name="itemGrade">아이템 등급</param>
	/// <returns>가중치 값</returns>
	public float GetItemGradeRatio(ItemData.eGRADE itemGrade = ItemData.eGRADE.IMMORTAL)
	{
		// Grades not listed, such as the general grade, keep the ratio 1.
		float val = 1f;

		switch (itemGrade)
		{
			case ItemData.eGRADE.IMMORTAL:
				val = Immortal_Ratio;
				break;
			case ItemData.eGRADE.MYTH:
				val = Myth_Ratio;
				break;
			case ItemData.eGRADE.LEGEND:
				val = Legend_Ratio;
				break;
			case ItemData.eGRADE.ANCIENT:
				val = Ancient_Ratio;
				break;
			case ItemData.eGRADE.HERO:
				val = Hero_Ratio;
				break;
			case ItemData.eGRADE.RARE:
				val = Rare_Ratio;
				break;
			case ItemData.eGRADE.PREMIUM:
				val = Premium_Ratio;
				break;
		}

		return val;
	}

	/// <summary>
	/// 강화 버프 시너지
	/// 무기 강화(이후 변경) 수치 확인
	/// </summary>
	/// <param name="itemSubKind">장비 부위</param>
	/// <param name="level">확인하고자 하는 강화 수치</param>
	/// <param name="itemAtkVal">공격력</param>
	/// <param name="itemGrade">아이템 등급</param>
	public float GetLevelUp_WeaponAttack(ItemData.eITEM_SUB_KIND itemSubKind, int level, float itemAtkVal, ItemData.eGRADE itemGrade)
	{
		long n64Level = level;
		float rate = 0f;
		// General is the fallback for grades the switch does not list.
		float gradeNorm = Attack_Norm_General;

		// Any sub kind other than the two hands leaves rate at 0, so the result is just
		// itemAtkVal.
		switch (itemSubKind)
		{
			case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
				rate = Weapon_Atk_Rate;
				break;
			case ItemData.eITEM_SUB_KIND.HAND_LEFT:
				rate = SubWeapon_Atk_Rate;
				break;
		}

		switch (itemGrade)
		{
			case ItemData.eGRADE.IMMORTAL:
				gradeNorm = Attack_Norm_Immortal;
				break;
			case ItemData.eGRADE.MYTH:
				gradeNorm = Attack_Norm_Myth;
				break;
			case ItemData.eGRADE.LEGEND:
				gradeNorm = Attack_Norm_Legend;
				break;
			case ItemData.eGRADE.ANCIENT:
				gradeNorm = Attack_Norm_Ancient;
				break;
			case ItemData.eGRADE.HERO:
				gradeNorm = Attack_Norm_Hero;
				break;
			case ItemData.eGRADE.RARE:
				gradeNorm = Attack_Norm_Rare;
				break;
			case ItemData.eGRADE.PREMIUM:
				gradeNorm = Attack_Norm_Premium;
				break;
		}

		// 강화 수치에 의한 버프 계수
		float calcFactor;
		// The level is raised through CalcPow with Attack_Quot; Immortal_EnchantBase is not added
		// here, unlike in GetItemPrice.
		calcFactor = UtilManager.instance.CalcPow(n64Level, Attack_Quot);

		// 공격력 = (기본 공격력 + 등급계수 * 강화계수) * 무기파츠부위계수
		return (Attack_Value + gradeNorm * calcFactor) * rate + itemAtkVal;
	}
    
	/// <summary>
	/// Same formula as the weapon version, with defense factors; weapons and unknown sub kinds get
	/// rate 0 and return itemDefVal unchanged.
	/// </summary>
	public float GetLevelUp_Defense(ItemData.eITEM_SUB_KIND itemSubKind, int level, float itemDefVal, ItemData.eGRADE itemGrade = ItemData.eGRADE.IMMORTAL)
    {
		long n64Level = level;
        float rate = 0f;

        float gradeNorm = Defense_Norm_General;

		switch (itemSubKind)
		{
			case ItemData.eITEM_SUB_KIND.HELMET:
				rate = Helmet_Def_Rate;
				break;
			case ItemData.eITEM_SUB_KIND.CHEST:
				rate = Armor_Def_Rate;
				break;
			case ItemData.eITEM_SUB_KIND.PANTS:
				rate = Pants_Def_Rate;
				break;
			case ItemData.eITEM_SUB_KIND.SHOES:
				rate = Shoes_Def_Rate;
				break;
			case ItemData.eITEM_SUB_KIND.GLOVES:
				rate = Glove_Def_Rate;
				break;
		}

		switch (itemGrade)
		{
			case ItemData.eGRADE.IMMORTAL:
				gradeNorm = Defense_Norm_Immortal;
				break;
			case ItemData.eGRADE.MYTH:
				gradeNorm = Defense_Norm_Myth;
				break;
			case ItemData.eGRADE.LEGEND:
				gradeNorm = Defense_Norm_Legend;
				break;
			case ItemData.eGRADE.ANCIENT:
				gradeNorm = Defense_Norm_Ancient;
				break;
			case ItemData.eGRADE.HERO:
				gradeNorm = Defense_Norm_Hero;
				break;
			case ItemData.eGRADE.RARE:
				gradeNorm = Defense_Norm_Rare;
				break;
			case ItemData.eGRADE.PREMIUM:
				gradeNorm = Defense_Norm_Premium;
				break;
		}

		// 강화 수치에 의한 버프 계수
		float calcFactor;
		calcFactor = UtilManager.instance.CalcPow(n64Level, Defense_Quot);

        // 방어력 = (기본 방어력 + 등급계수 * 강화계수) * 방어구 파츠부위 계수
		return (Defense_Value + gradeNorm * calcFactor) * rate + itemDefVal;
    }
    
	/// <summary>
	/// HP counterpart of GetLevelUp_Defense. It uses the HP part rates and HP grade norms, and the
	/// same armor parts get a nonzero rate.
	/// </summary>
	public float GetLevelUp_HP(ItemData.eITEM_SUB_KIND itemSubKind, int level, float itemHPVal, ItemData.eGRADE itemGrade = ItemData.eGRADE.IMMORTAL)
    {
		long n64Level = level;
        float rate = 0f;

        float gradeNorm = Hp_Norm_General;

		switch (itemSubKind)
		{
			case ItemData.eITEM_SUB_KIND.HELMET:
				rate = Helmet_HP_Rate;
				break;
			case ItemData.eITEM_SUB_KIND.CHEST:
				rate = Armor_HP_Rate;
				break;
			case ItemData.eITEM_SUB_KIND.PANTS:
				rate = Pants_HP_Rate;
				break;
			case ItemData.eITEM_SUB_KIND.SHOES:
				rate = Shoes_HP_Rate;
				break;
			case ItemData.eITEM_SUB_KIND.GLOVES:
				rate = Glove_HP_Rate;
				break;
		}

		switch (itemGrade)
		{
			case ItemData.eGRADE.IMMORTAL:
				gradeNorm = Hp_Norm_Immortal;
				break;
			case ItemData.eGRADE.MYTH:
				gradeNorm = Hp_Norm_Myth;
				break;
			case ItemData.eGRADE.LEGEND:
				gradeNorm = Hp_Norm_Legend;
				break;
			case ItemData.eGRADE.ANCIENT:
				gradeNorm = Hp_Norm_Ancient;
				break;
			case ItemData.eGRADE.HERO:
				gradeNorm = Hp_Norm_Hero;
				break;
			case ItemData.eGRADE.RARE:
				gradeNorm = Hp_Norm_Rare;
				break;
			case ItemData.eGRADE.PREMIUM:
				gradeNorm = Hp_Norm_Premium;
				break;
		}

		// 강화 수치에 의한 버프 계수
		float calcFactor;
		calcFactor = UtilManager.instance.CalcPow(n64Level, HP_Quot);

		// 체력 = (기본체력 + 등급계수 * 강화계수) * 방어구 파츠부위 계수
		return (HP_Value + gradeNorm * calcFactor) * rate + itemHPVal;
    }
    
	/// <summary>
	/// 아이템에 강화 수치를 적용
	/// 파티룸에서 강화시 현재 파티에 반영
	/// </summary>
	/// <param name="item">수정하고자 아이템</param>
	/// <param name="kItemStatus">아이템 스텟</param>
	public void SetLevelUpItem(ItemData item, ItemStatus kItemStatus)
    {
		// Recomputes the item at its current enchantLevel and pushes the stat changes into
		// kItemStatus.
		SetItemStatByLevel(item, item.enchantLevel, kItemStatus);
	}
	
	/// <summary>
	/// 아이템에 강화 수치를 적용
	/// </summary>
	/// <param name="item">수정하고자 아이템</param>
	/// <param name="level">수정하고자 하는 강화 수치</param>
	public void SetItemStatByLevel(ItemData item, int level)
	{
		// Recomputes stats for the given level without touching any ItemStatus; a caller that
		// needs totals updated uses the three-argument overload.
		ItemData subItemData = item;

		switch (item.ItemSubKind)
		{
			case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
			case ItemData.eITEM_SUB_KIND.HAND_LEFT:
				// The old value is saved to prevItemAttack before it is overwritten, so the
				// difference from the previous level stays available.
				subItemData.prevItemAttack = subItemData.unItemAttack;
				subItemData.unItemAttack = GetLevelUp_WeaponAttack(item.ItemSubKind, level, subItemData.baseItemAttack, subItemData.Grade);
				float total = subItemData.unItemAttack - subItemData.prevItemAttack;
				break;
			case ItemData.eITEM_SUB_KIND.HELMET:
			case ItemData.eITEM_SUB_KIND.CHEST:
			case ItemData.eITEM_SUB_KIND.GLOVES:
			case ItemData.eITEM_SUB_KIND.PANTS:
			case ItemData.eITEM_SUB_KIND.SHOES:
				// Armor parts get both defense and max HP recomputed, each with its prev field
				// saved first. Sub kinds outside both case groups are left as they are.
				subItemData.prevITEM_FIX_DEFENSE = subItemData.fITEM_FIX_DEFENSE;
				subItemData.fITEM_FIX_DEFENSE = GetLevelUp_Defense(item.ItemSubKind, level, subItemData.baseItemDefense, subItemData.Grade);

				subItemData.prevITEM_FIX_MAX_HP = subItemData.fITEM_FIX_MAX_HP;
				subItemData.fITEM_FIX_MAX_HP = GetLevelUp_HP(item.ItemSubKind, level, subItemData.baseItemMaxHP, subItemData.Grade);
				break;
		}
	}

	/// <summary>
	/// 아이템에 강화 수치를 적용
	/// 종결의 탑에 적용할때 아이템 스텟 반영을 위한 처리
	/// </summary>
	/// <param name="item">수정하고자 아이템</param>
	/// <param name="level">수정하고자 하는 강화 수치</param>
	/// <param name="kItemStatus">아이템 스텟</param>
	public void SetItemStatByLevel(ItemData item, int level, ItemStatus kItemStatus)
	{
		ItemData subItemData = item;

		// 현재 강화에 의한 값을 부여
		switch (item.ItemSubKind)
		{
			case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
			case ItemData.eITEM_SUB_KIND.HAND_LEFT:
				subItemData.prevItemAttack = subItemData.unItemAttack;
				subItemData.unItemAttack = GetLevelUp_WeaponAttack(item.ItemSubKind, level, subItemData.baseItemAttack, subItemData.Grade);
				float total = subItemData.unItemAttack - subItemData.prevItemAttack;
				// Only the difference is sent: attack going from 30 to 37 refreshes the status by
				// +7, so the status keeps the other items' totals and is not rebuilt.
				kItemStatus.RefreshItemAttack(eREFRESH_TYPE.ATTACK_VALUE, total);
				break;
			case ItemData.eITEM_SUB_KIND.HELMET:
			case ItemData.eITEM_SUB_KIND.CHEST:
			case ItemData.eITEM_SUB_KIND.GLOVES:
			case ItemData.eITEM_SUB_KIND.PANTS:
			case ItemData.eITEM_SUB_KIND.SHOES:
				subItemData.prevITEM_FIX_DEFENSE = subItemData.fITEM_FIX_DEFENSE;
				subItemData.fITEM_FIX_DEFENSE = GetLevelUp_Defense(item.ItemSubKind, level, subItemData.baseItemDefense, subItemData.Grade);
				// Defense and HP are refreshed separately, each by its own new value minus the
				// saved previous value. Calling again with the same level and factors sends 0.
				kItemStatus.RefreshItemDefenseHP(eREFRESH_TYPE.DEFENSE_VALUE, subItemData.fITEM_FIX_DEFENSE - subItemData.prevITEM_FIX_DEFENSE);

				subItemData.prevITEM_FIX_MAX_HP = subItemData.fITEM_FIX_MAX_HP;
				subItemData.fITEM_FIX_MAX_HP = GetLevelUp_HP(item.ItemSubKind, level, subItemData.baseItemMaxHP, subItemData.Grade);
				kItemStatus.RefreshItemDefenseHP(eREFRESH_TYPE.HP_VALUE, subItemData.fITEM_FIX_MAX_HP - subItemData.prevITEM_FIX_MAX_HP);
				break;
		}
	}
	#endregion

	#region Navigations
	public void EnterDungeon()
	{
		SceneManager.eGAMEMODE gameMode = SceneManager.instance.GetCurGameMode();

		// With no mode set yet, entering a dungeon defaults to chapter mode.
		if (gameMode == SceneManager.eGAMEMODE.eMODE_NONE)
			gameMode = SceneManager.eGAMEMODE.eMODE_CHAPTER;

		GoInGame(gameMode);
	}

	public void GoInGame(SceneManager.eGAMEMODE gameMode)
	{
		// Effects and NPC lists are cleared, and the trigger index, scene name and mode are taken
		// from LastPlayMapData, all before the main flow is switched in the last step.
		SceneManager.instance.SetCurMapCreateType(SceneManager.eMAP_CREATE_TYPE.IN_GAME);

		// VFX 제거
		EffectResourcesManager.instance.Destroy();

		// NPC ID 데이터 제거
		NpcManager.instance.ClearLists();

        SpawnDataManager.instance.EventTriggerIndex = MapManager.instance.LastPlayMapData.EventTriggerIndex;

        MapManager.instance.m_strSceneMapName = MapManager.instance.LastPlayMapData.StageFileName;
		SceneManager.instance.SetCurGameMode(gameMode);

		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eINGAME);
	}

	/// <summary>
	/// 던전에서 보상보기
	/// </summary>
	public void ClearDungeon()
	{
		// The play time is truncated to whole units by the int cast, so 95.8 becomes 95.
		int time = (int)InGameManager.instance.m_fGameDurationTime;
		long exp = InGameManager.instance.m_nTotalGainExp;
		double gold = InGameManager.instance.m_TotalGainGold;
		int coin = InGameManager.instance.m_TotalGainCoin;
        int cash = InGameManager.instance.m_TotalGainCash;

        CinemaSceneManager.instance.m_bBossCutScenePlaying = false;

        // The boss cut-scene flag is cleared before the stage-clear panel is filled with the run
        // totals and the boss drop item.
        InGameManager.instance.m_uiStageClear.Init(time, gold, coin, cash, exp, InGameManager.instance.m_BossDropItem);

		// 소환수 애니메이션
		NpcManager.instance.SetSummonAllEffect_Init();
		// Summon effects are reset first and then every summon is stopped.
		NpcManager.instance.SetSummonAllStop(true);
    }

	public void ClearPvp(int winTeam)
	{
		// Only sets the flag that marks the 4v4 match as finished.
		InGameManager.instance.m_bFinish4v4Pvp = true;
	}
	#endregion

	#region Character Function
	/// <summary>
	/// 경험치 획득
	/// </summary>
	/// <param name="exp">획득할 경험치</param>
	public void GainExp(float exp)
	{
		PlayerInfo player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

		long getExp1 = 0;
		long getExp2 = 0;

		CharacterBase playerChar = player.playerCharBase;
		SummonManager kSummonMgr = SummonManager.instance;
		int equipCount1 = kSummonMgr.GetSummonGroupEquipCount(1);
		int equipCount2 = kSummonMgr.GetSummonGroupEquipCount(2);

		{
			// Experience is first scaled by the increase data set in Start and then by the
			// hot-time multiplier, so both apply to the base amount.
			m_kIncreasementData.Increase(IncreasementData.IncreasementType.EXP, ref exp);
		}

        exp *= (float)UserManager.instance.GetHotTimeValue(blame_messages.HotTimeType.EXP);

		// The bonus percentage is chosen by the number of summons equipped in a group.
		int[] expRate = new int[] { 100, 105, 115, 130 };

		if (player.level < player.m_MaxLevel)
        {
            // Below the level cap the table is indexed by the count itself: 0 summons give 100 and
            // 2 give 115. An exp of 201 with 2 summons gives 201 * 115 / 100 = 231.15, which
            // truncates to 231.
            getExp1 = (long)(exp * expRate[equipCount1] / 100);
            getExp2 = (long)(exp * expRate[equipCount2] / 100);

            kSummonMgr.GainSummonExp(getExp1, getExp2);
            // The player and the run total both gain group 1's amount; group 2's amount only goes
            // to summons.
            player.GainedExp += getExp1;

            InGameManager.instance.m_nTotalGainExp += getExp1;
            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].exp = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].exp + getExp1;
            // Once the player's exp reaches the max exp for the level, a level-up request carrying
            // this gain is sent over the network.
            if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].exp >= PlayerManager.instance.GetFactorInfoMaxExp(player))
            {
                NetworkManager.instance.networkSender.SendPlayerLevelUp(getExp1);
            }

        }
		else
		{
            // At the level cap the player gains nothing and the call returns early when no summons
            // are equipped.
            if (equipCount1 == 0 && equipCount2 == 0)
                return;

            // Here the index is the count minus one, so a single equipped summon gets 100 and two
            // get 105.
            if (equipCount1 > 0)
                getExp1 = (long)(exp * expRate[equipCount1 - 1] / 100);

            if (equipCount2 > 0)
                getExp2 = (long)(exp * expRate[equipCount2 - 1] / 100);

            kSummonMgr.GainSummonExp(getExp1, getExp2);
		}
	}
	
	/// <summary>
	/// 레벨업 버프
	/// </summary>
	public void SetPlayerLevelUp()
	{
        // Clears the save state and marks that a level-up happened in this run.
        InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;
		PlayerInfo player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		InGameManager.instance.m_bLevelUp = true;

		// Copies the new level, exp and gained exp into UserManager's record of the character
		// being played.
		UserManager.instance.m_CurPlayingCharInfo.playerInfo.level	= player.level;

		UserManager.instance.m_CurPlayingCharInfo.playerInfo.exp	= player.exp;
		UserManager.instance.m_CurPlayingCharInfo.playerInfo.GainedExp = player.GainedExp;

        MissionManager.instance.CheckMission_RechedType(eMISSION_KIND.eREACHED_LEVEL, (uint)player.level);

        player.playerCharBase.damageCalculationData.SetCharacterLevelAbility(player, null);

		// Level abilities are recalculated first, so max HP is already updated when current HP is
		// set to it.
		player.playerCharBase.damageCalculationData.SetLevelUpAbilityVelue();
		player.playerCharBase.damageCalculationData.fCURRENT_HIT_POINT = player.playerCharBase.damageCalculationData.fMAX_HIT_POINT;

        player.playerCharBase.m_EffectSkillManager.FX_BUFF(player.playerCharBase, 501, -1.0f, false);

        // 스킬 전체 쿨초기화
        if (InGameManager.instance.m_uiSkill != null)
        {
            InGameManager.instance.m_uiSkill.Refresh();
        }
        ///TapJoy///
        long lev = player.level;
        // Sends an analytics event whose activity name ends with the level, for example "12" for
        // level 12; a level of 0 or less sends nothing.
        if (lev > 0)
        {
            SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.first_time_experience.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.characterlevel_.ToString() + lev.ToString());
        }
    }
    #endregion //#region Character Function

    #region Item Function
    /// <summary>
    /// Picks and grants one drop for a killed NPC. It rolls in the group's table, then may replace
    /// the result for the finish floor or for a boss pet reward, and then either credits gold or
    /// requests an item or pet drop over the network.
    /// </summary>
    public void SetNpcDropReward(Vector3 myPos, NpcInfo.NpcProp npcProp)
    {
        int drop_id = (int)npcProp.Drop_Id;
        // The roll is 1 to 10000 because the int Random.Range excludes 10001; the DropRate values
        // in the group are weights against that scale.
        int randRate = UnityEngine.Random.Range(1, 10001);
        int dropIdx = GetDropIndexInGroup(drop_id, randRate);

        bool isDirect = false;
        bool isTranslator = false;
        int petIndex = 0;

        PlayerInfo player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

        // The drop type is read before the overrides below, which can replace it.
        var drop = CDataManager.m_NpcDropDataDic[drop_id][dropIdx].DropType;

        // On a finished floor, drop group 1011 always yields gold and uses row 0 for the amount.
        if (InGameManager.instance.m_bFinishFloor)
            if (drop_id == 1011)
            {
                dropIdx = 0;
                drop = eDROP_TYPE.GOLD;
            }

        // A boss on floor 15 or 30 gives a fixed pet index instead of its rolled drop, but only
        // when the floor equals m_MaxFloor.
        if (npcProp.Npc_Class == eNPC_CLASS.eBOSS)
        {
			if (player.m_CurFloor == 15)
			{
				if (player.m_MaxFloor == 15)
				{
					isTranslator = true;
					petIndex = 30008;
					drop = eDROP_TYPE.PET;
				}
			}
			else if (player.m_CurFloor == 30 && player.m_MaxFloor == 30)
			{
				isTranslator = true;
				petIndex = 30009;
				drop = eDROP_TYPE.PET;
			}
		}

        // Only the gold, random box and pet cases do anything; the three AD types and any other
        // type grant nothing here.
        switch (drop)
        {
            case eDROP_TYPE.GOLD:
                // The hot-time multiplier is applied after GetDropGoldNum, so the run total and
                // the credited amount both include it.
                double goldNum = GetDropGoldNum(drop_id, dropIdx, npcProp.Npc_Type);
                goldNum = goldNum * UserManager.instance.GetHotTimeValue(blame_messages.HotTimeType.GOLD);
                InGameManager.instance.m_TotalGainGold += goldNum;

                SetGoodsDrop(blame_messages.RewardType.GOLD, eREWARD_TYPE.GOLD, goldNum, myPos, npcProp);

                // For a boss the amount and drop type are kept for the clear screen, and isDirect
                // marks the drop as direct.
                if (npcProp.Npc_Class == eNPC_CLASS.eBOSS)
                {
                    m_fBossDropGoldNum = goldNum;
                    InGameManager.instance.m_BossDropType = eDROP_TYPE.GOLD;
                    isDirect = true;
                }
                break;

            case eDROP_TYPE.RANDOMBOX_ALL:
            case eDROP_TYPE.RANDOMBOX_WEAPON:
            case eDROP_TYPE.RANDOMBOX_DEF_ITEM:
            case eDROP_TYPE.RANDOMBOX_ACC:
                // All four random box kinds record RANDOMBOX_ALL as the boss drop type.
                if (npcProp.Npc_Class == eNPC_CLASS.eBOSS)
                {
                    InGameManager.instance.m_BossDropType = eDROP_TYPE.RANDOMBOX_ALL;
                    isDirect = true;
                }

                // A group ID of 0 is only logged; the request below is still sent with it.
                if (CDataManager.m_NpcDropDataDic[drop_id][dropIdx].DropRewardGroupID == 0)
                {
                    Debug.LogError("Drop Item group index is 0 // npcDropIdx = " + drop_id + "/ dropIdx = " + dropIdx);
                }

                NetworkManager.instance.networkSender.SendDropItem(blame_messages.DropType.ITEM, CDataManager.m_NpcDropDataDic[drop_id][dropIdx].DropRewardGroupID, isDirect);
                break;
            case eDROP_TYPE.GOLD_AD:
                break;
            case eDROP_TYPE.COIN_AD:
                break;
            case eDROP_TYPE.CASH_AD:
                break;
            case eDROP_TYPE.PET:
                if (npcProp.Npc_Class == eNPC_CLASS.eBOSS)
                {
                    InGameManager.instance.m_BossDropType = eDROP_TYPE.PET;
                    isDirect = true;
                }

                // When a boss pet override set isTranslator, the fixed pet index replaces the
                // table's reward group ID.
                int petDropId = CDataManager.m_NpcDropDataDic[drop_id][dropIdx].DropRewardGroupID;
                if (isTranslator)
                    petDropId = petIndex;

                NetworkManager.instance.networkSender.SendDropItem(blame_messages.DropType.PET, petDropId, isDirect);
                break;
        }
    }

    /// <summary>
    /// 원석 소유트라 연동
    /// </summary>
    public void EquipJewel(ItemData item, ItemData jewel, int slotIdx)
    {
        // Stats are changed on the party slot selected in the inventory UI, not on any slot passed
        // in.
        PartySlot partySlot = InGameManager.instance.m_uiInven.GetSelectedPartySlot();
        CharacterBase charBase = partySlot.Character;
        DamageCalculationData damageData = charBase.damageCalculationData;
        ItemStatus itemStat = partySlot.GetItemStatus();

        // The jewel's options are applied when the item is equipped or not owned by the shop. Only
        // the first option's affect code is passed to SetAffectOptions, so m_randomOptions must
        // hold at least one entry.
        if (item.m_eState == blame_messages.ItemStatus.EQUIPMENT || (int)item.m_ItemOwner != (int)ItemData.eOWNER.SHOP)
        {
            itemStat.AddAffectValueList(jewel.m_randomOptions);
            damageData.SetAffectOptions(itemStat, jewel.m_randomOptions[0].affectCode);
        }

        // One jewel is removed from the inventory whether or not stats were changed.
        InventoryManager.instance.InventoryItemRemove(jewel, 1);
    }

    public void UnEquipJewel(ItemData itemData, int slotIdx)
    {
        PartySlot partySlot = InGameManager.instance.m_uiInven.GetSelectedPartySlot();
        CharacterBase charBase = partySlot.Character;
        DamageCalculationData damageData = charBase.damageCalculationData;
        ItemStatus itemStat = partySlot.GetItemStatus();

        // An empty slot makes the call do nothing.
        if (itemData.m_jewels[slotIdx] != null)
        {
            // Options are subtracted only for an equipped item; the slot is cleared either way.
            if (itemData.m_eState == blame_messages.ItemStatus.EQUIPMENT)
            {
                itemStat.ReduceAffectValueList(itemData.m_jewels[slotIdx].m_randomOptions);
                damageData.SetAffectOptions(itemStat, itemData.m_jewels[slotIdx].m_randomOptions[0].affectCode);
            }

            itemData.m_jewels[slotIdx] = null;
        }
    }

    public void SetJewelAfter(ItemData item)
    {
        // The open item popup is re-initialised with its own current buttons and compare mode, so
        // only the item data changes.
        UI_ItemPopup popup = (UI_ItemPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
        if (popup != null)
        {
            UI_Inventory_ItemPopup.eBUTTON[] buttonsOption = popup.buttonsOption;
            UI_Inventory_ItemPopup.eCOMPARE compare = popup.compare;

            popup.Init(item, buttonsOption, compare);
        }

        UI_Inventory_Compare preComp = (UI_Inventory_Compare)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);
        if (preComp != null)
        {
            preComp.Init(item);
        }

        // Unlike the popup and compare panel, the inventory component is refreshed without a null
        // check.
        UI_Inventory inventory = (UI_Inventory)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory);
        inventory.Refresh();
    }

    /// <summary>
    /// 인게임 버프적용
    /// </summary>
    public void AddPartyAffect(int petIndex)
    {
        // Looks up the summon's properties by petIndex and applies the set bonuses of its
        // currently equipped items to the summon's ItemStatus.
        NpcInfo.NpcProp info = NpcManager.instance.m_PlayerSummonProp[petIndex];
        EquipedItems equipItem = null;
        ItemStatus summonItemStat = null;
        
        equipItem = info.curSummonEquipItems;
        summonItemStat = info.summonItemStatus;

        List<SetItemData> setITemDatas = InventoryManager.instance.GetSetItemDatas(equipItem);
        summonItemStat.AddParty_Affect(setITemDatas);
    }

    /// <summary>
    /// 인게임 버프해제
    /// </summary>
    public void RemovePartyAffect(int petIndex)
    {
        // Set bonuses are recomputed from the equipment present at this call, so they cancel what
        // AddPartyAffect applied only if the equipment has not changed in between.
        NpcInfo.NpcProp info = NpcManager.instance.m_PlayerSummonProp[petIndex];
        EquipedItems equipItem = null;
        ItemStatus summonItemStat = null;

        equipItem = info.curSummonEquipItems;
        summonItemStat = info.summonItemStatus;

        List<SetItemData> setITemDatas = InventoryManager.instance.GetSetItemDatas(equipItem);
        summonItemStat.RemoveParty_Affect(setITemDatas);
    }
    #endregion
}
