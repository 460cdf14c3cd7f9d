/*
 * Computes stat values and level-up prices for spell-book stats: attack, defense, HP, gold bonus
 * and medal bonus. A static constructor copies every property from row 0 of the shop-item level-up
 * factor table and the restriction table the first time the class is touched, so both table
 * singletons must already be loaded by then. Each stat value is a base plus a norm times a rounded
 * CalcPow of a level term and a quotient. Prices use the same shape with the cost factors and
 * level minus one. Float results are cast to long, which truncates them.
 */
using UnityEngine;

public static class SpellBookLvUpFactorData
{
	private enum ECoinStatIndex
	{
		STAT_ATTACK = 0x65,
		STAT_DEFENSE,
		STAT_GOLD,
		STAT_COIN
	}

	/// <summary>
	/// Quot values go to CalcPow as its second argument, Norm values scale the rounded result, and
	/// Base values are added on top. The cost groups below follow the same pattern for prices.
	/// </summary>
	public static float AttQuot { get; private set; }
	public static float AttNorm { get; private set; }
	public static uint BaseAttValue { get; private set; }

	public static float DefQuot { get; private set; }
	public static float DefNorm { get; private set; }
	public static uint BaseDefValue { get; private set; }

	public static float HPfQuot { get; private set; }
	public static float HPNorm { get; private set; }
	public static uint BaseHPValue { get; private set; }
	public static float HPCostQuot { get; private set; }
	public static float HPCostNorm { get; private set; }
	public static uint BaseHPCostValue { get; private set; }

	public static float GoldQuot { get; private set; }
	public static float GoldNorm { get; private set; }
	public static uint BaseGoldValue { get; private set; }
	public static float MedalQuot { get; private set; }
	public static float MedalNorm { get; private set; }
	public static uint BaseMedalValue { get; private set; }

	public static float AttCostQuot { get; private set; }
	public static float AttCostNorm { get; private set; }
	public static uint BaseAttCostValue { get; private set; }
	public static float DefCostQuot { get; private set; }
	public static float DefCostNorm { get; private set; }
	public static uint BaseDefCostValue { get; private set; }
	public static float GoldCostQuot { get; private set; }
	public static float GoldCostNorm { get; private set; }
	public static uint BaseGoldCostValue { get; private set; }
    public static float MedalCostQuot { get; private set; }
    public static float MedalCostNorm { get; private set; }
    public static uint BaseMedalCostValue { get; private set; }

    /// <summary>
    /// Levels above ShopStat_Circle get an extra multiplier on attack, defense and HP values, and
    /// Stat_Coefficent scales that multiplier.
    /// </summary>
    public static uint ShopStat_Circle { get; private set; }
    public static float Stat_Coefficent { get; private set; }
    public static float StatAddQuot { get; private set; }
	public static float StatPriceAddQuot { get; private set; }
	public static float GoldPriceAddQuot { get; private set; }
	public static float MedalPriceAddQuot { get; private set; }
	public static float AttDefLvGrade { get; private set; }
	public static float AttDefLvPriceGrade { get; private set; }
	public static float GoldLvPriceGrade { get; private set; }
	public static float MedalLvPriceGrade { get; private set; }
	public static float MedalAddQuot { get; private set; }
	public static float MedalLvGrade { get; private set; }
	/// <summary>
	/// The Max_Stat values come from the restriction table, not the factor table.
	/// </summary>
	public static float Max_Stat_Att { get; private set; }
	public static float Max_Stat_Def { get; private set; }
	public static float Max_Stat_Gold { get; private set; }
	public static float Max_Stat_Coin { get; private set; }

	/// <summary>
	/// Runs once, before any member is first used, and every read takes row 0, so only one factor
	/// row matters. If a table getter throws here, the type fails to initialise and every later
	/// access throws TypeInitializationException.
	/// </summary>
	static SpellBookLvUpFactorData()
	{
		AttQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_QUOT(0);
		AttNorm = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_NORM(0);
		BaseAttValue = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_ATT_VALUE(0);
		DefQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_QUOT(0);
		DefNorm = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_NORM(0);
		BaseDefValue = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_DEF_VALUE(0);
		HPfQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetHP_QUOT(0);
		HPNorm = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM(0);
		BaseHPValue = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_HP_VALUE(0);
		HPCostQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetHP_COST_QUOT(0);
		HPCostNorm = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetHP_COST_NORM(0);
		BaseHPCostValue = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_HP_COST_VALUE(0);
		GoldQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_QUOT(0);
		GoldNorm = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_NORM(0);
		BaseGoldValue = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_GOLD_VALUE(0);
		MedalQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_QUOT(0);
		MedalNorm = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_NORM(0);
		BaseMedalValue = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_MEDAL_VALUE(0);
		AttCostQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_COST_QUOT(0);
		AttCostNorm = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_COST_NORM(0);
		BaseAttCostValue = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_ATT_COST_VALUE(0);
		DefCostQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_COST_QUOT(0);
		DefCostNorm = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_COST_NORM(0);
		BaseDefCostValue = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_DEF_COST_VALUE(0);
		GoldCostQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_COST_QUOT(0);
		GoldCostNorm = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_COST_NORM(0);
		BaseGoldCostValue = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_GOLD_COST_VALUE(0);
        MedalCostQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_COST_QUOT(0);
        MedalCostNorm = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_COST_NORM(0);
        BaseMedalCostValue = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_MEDAL_COST_VALUE(0);
        StatAddQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetSTAT_ADD_QUOTVALUE(0);
		StatPriceAddQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetSTAT_PRICE_ADD_QUOTVALUE(0);
		GoldPriceAddQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_PRICE_ADD_QUOTVALUE(0);
		MedalPriceAddQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_PRICE_ADD_QUOTVALUE(0);
		AttDefLvGrade = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATTDEF_LV_GRADE(0);
		AttDefLvPriceGrade = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATTDEF_LV_PRICE_GRADE(0);
		GoldLvPriceGrade = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_LV_PRICE_GRADE(0);
		MedalLvPriceGrade = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_LV_PRICE_GRADE(0);
		Max_Stat_Att = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetMAX_STAT_ATT2(0);
		Max_Stat_Def = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetMAX_STAT_DEF2(0);
		Max_Stat_Gold = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetMAX_STAT_GOLD2(0);
		Max_Stat_Coin = CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetMAX_STAT_COIN2(0);
        MedalAddQuot = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_ADD_QUOTVALUE(0);
        MedalLvGrade = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_LV_GRADE(0);
        ShopStat_Circle = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetSHOPSTAT_INCREASE_CIRCLE(0);
        Stat_Coefficent = CExcelData_SHOPITEM_LV_UP_FACTOR_DATA.instance.SHOPITEM_LV_UP_FACTOR_DATABASE_GetSHOPSTAT_INCREASE_COEFFICENT(0);
    }

	/// <summary>
	/// Per-level attack value: BaseAttValue plus AttNorm times the rounded CalcPow(level, AttQuot),
	/// multiplied by (level / ShopStat_Circle) * Stat_Coefficent once the level exceeds
	/// ShopStat_Circle.
	/// </summary>
	public static long GetAttackRatio(long _lv, bool _total = false)
	{
                _total = false;

		// A level of 0 or below yields 0.
		if (_lv <= 0)
			return 0;

		float aFq = (SpellBookLvUpFactorData.AttQuot);
		float mulAdd = (SpellBookLvUpFactorData.StatAddQuot);

		float diff;
		float plusDiff;

		if (!_total)
		{
			// The power is rounded before scaling: with AttNorm 2.5 and CalcPow giving 3.4, diff
			// is 3 and the added part is 7.5.
			diff = Mathf.Round(UtilManager.instance.CalcPow(_lv, aFq));
			plusDiff = SpellBookLvUpFactorData.BaseAttValue + (SpellBookLvUpFactorData.AttNorm * diff);

		    // Integer division by the cycle: with ShopStat_Circle 10 and level 25, 25 / 10 = 2, so
		    // the value is multiplied by 2 * Stat_Coefficent. Levels 11 to 19 get 1 *
		    // Stat_Coefficent, and levels up to 10 are not multiplied. ShopStat_Circle must be
		    // non-zero whenever this branch is reached.
		    if (_lv > SpellBookLvUpFactorData.ShopStat_Circle)
		        plusDiff *= ((_lv / SpellBookLvUpFactorData.ShopStat_Circle) * Stat_Coefficent);

			// The cast truncates toward zero, so 145.9 becomes 145.
			return (long)(plusDiff);
		}

		long result = 0;

		for (uint i = 1; i <= _lv; i++)
			result += (long)(SpellBookLvUpFactorData.BaseAttValue + (SpellBookLvUpFactorData.AttNorm * Mathf.Round(UtilManager.instance.CalcPow(i - 1, aFq))));

		return result;
	}

	/// <summary>
	/// Price to level up attack: level 1 and below cost BaseAttCostValue. Higher levels add
	/// AttCostNorm times the rounded CalcPow(level - 1, AttCostQuot); with base 100, norm 10 and
	/// CalcPow(2, q) rounding to 4, level 3 costs 140.
	/// </summary>
	public static long GetLvupPrice_AttackRatio(long _lv)
	{
		if (_lv <= 1)
			return SpellBookLvUpFactorData.BaseAttCostValue;

		float aFq = (SpellBookLvUpFactorData.AttCostQuot);
		float mulAdd = (SpellBookLvUpFactorData.StatPriceAddQuot);

		return (long)(SpellBookLvUpFactorData.BaseAttCostValue + (SpellBookLvUpFactorData.AttCostNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv - 1, aFq))));
	}

	/// <summary>
	/// Same per-level formula and cycle multiplier as attack, using the defense factors.
	/// </summary>
	public static long GetDefenseRatio(uint _lv, bool _total = false)
	{
		// _lv is unsigned, so this only catches level 0.
		if (_lv <= 0)
			return 0;

		float dFq = (SpellBookLvUpFactorData.DefQuot);
		float mulAdd = (SpellBookLvUpFactorData.StatAddQuot);

		float diff;
		float plusDiff;

		if (!_total)
		{
			diff = Mathf.Round(UtilManager.instance.CalcPow(_lv, dFq));
			plusDiff = SpellBookLvUpFactorData.BaseDefValue + (SpellBookLvUpFactorData.DefNorm * diff);

		    if (_lv > SpellBookLvUpFactorData.ShopStat_Circle)
		        plusDiff *= ((_lv / SpellBookLvUpFactorData.ShopStat_Circle) * Stat_Coefficent);
			return (long)(plusDiff);
		}

		long result = 0;

		// With _total true, this sums base plus DefNorm times the rounded CalcPow(i - 1, DefQuot)
		// for i from 1 to _lv. Each term is truncated before adding, and the cycle multiplier is
		// not applied. For _lv 3 with base 10, norm 2 and rounded powers 0, 1 and 4, the sum is 10
		// + 12 + 18 = 40.
		for (uint i = 1; i <= _lv; i++)
			result += (long)(SpellBookLvUpFactorData.BaseDefValue + (SpellBookLvUpFactorData.DefNorm * Mathf.Round(UtilManager.instance.CalcPow(i - 1, dFq))));

		return result;
	}
	/// <summary>
	/// HP follows the defense pattern with the HP factors, including the cycle multiplier and the
	/// _total sum.
	/// </summary>
	public static long GetHPRatio(uint _lv, bool _total = false)
	{
		if (_lv <= 0)
			return 0;

		float hFq = (SpellBookLvUpFactorData.HPfQuot);
		float mulAdd = (SpellBookLvUpFactorData.StatAddQuot);

		float diff;
		float plusDiff;

		if (!_total)
		{
			diff = Mathf.Round(UtilManager.instance.CalcPow(_lv, hFq));
			plusDiff = SpellBookLvUpFactorData.BaseHPValue + (SpellBookLvUpFactorData.HPNorm * diff);

            if (_lv > SpellBookLvUpFactorData.ShopStat_Circle)
                plusDiff *= ((_lv / SpellBookLvUpFactorData.ShopStat_Circle) * Stat_Coefficent);
            
			return (long)(plusDiff);
		}

		long result = 0;

		for (uint i = 1; i <= _lv; i++)
			result += (long)(SpellBookLvUpFactorData.BaseHPValue + (SpellBookLvUpFactorData.HPNorm * Mathf.Round(UtilManager.instance.CalcPow(i - 1, hFq))));

		return result;
	}

	/// <summary>
	/// Defense price mirrors the attack price with the defense cost factors; because of the guard,
	/// level - 1 cannot wrap below zero.
	/// </summary>
	public static long GetLvupPrice_DefenseRatio(uint _lv)
	{
		if (_lv <= 1)
			return (SpellBookLvUpFactorData.BaseDefCostValue);

		float dFq = (SpellBookLvUpFactorData.DefCostQuot);
		float mulAdd = (SpellBookLvUpFactorData.StatPriceAddQuot);

		return (long)(SpellBookLvUpFactorData.BaseDefCostValue + (SpellBookLvUpFactorData.DefCostNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv - 1, dFq))));
	}

	/// <summary>
	/// HP price mirrors the attack price with the HP cost factors.
	/// </summary>
	public static long GetLvupPrice_HPRatio(uint _lv)
	{
		if (_lv <= 1)
			return (SpellBookLvUpFactorData.BaseHPCostValue);

		float hFq = (SpellBookLvUpFactorData.HPCostQuot);
		float mulAdd = (SpellBookLvUpFactorData.StatPriceAddQuot);

		return (long)(SpellBookLvUpFactorData.BaseHPCostValue + (SpellBookLvUpFactorData.HPCostNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv - 1, hFq))));
	}

	/// <summary>
	/// Gold bonus has no cycle multiplier and ignores _total. It uses level - 1 in CalcPow, so
	/// level 1 uses term 0, and the level-0 return keeps the unsigned subtraction from wrapping
	/// around.
	/// </summary>
	public static long GetGoldBonus(uint _lv, bool _total = false)
	{
		if (_lv <= 0)
			return 0;

        return (long)(SpellBookLvUpFactorData.BaseGoldValue + (SpellBookLvUpFactorData.GoldNorm * Mathf.Round(UtilManager.instance.CalcPow((_lv - 1), SpellBookLvUpFactorData.GoldQuot))));
	}

	/// <summary>
	/// Gold price mirrors the other prices with the gold cost factors.
	/// </summary>
	public static long GetLvupPrice_GoldBonus(uint _lv)
	{
		if (_lv <= 1)
			return (SpellBookLvUpFactorData.BaseGoldCostValue);

        float goldCostFq = (SpellBookLvUpFactorData.GoldCostQuot);
        float mulAdd = (SpellBookLvUpFactorData.GoldPriceAddQuot);
        float gradeLvPrice = SpellBookLvUpFactorData.GoldLvPriceGrade;// 추가된 금액 감소량(고정)

        return (long)(SpellBookLvUpFactorData.BaseGoldCostValue + (SpellBookLvUpFactorData.GoldCostNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv - 1, goldCostFq))));

    }

    /// <summary>
    /// Medal bonus passes the level itself, not level - 1, and rounds the whole sum before the
    /// cast. It ignores _total and has no level-0 guard, so level 0 still goes through CalcPow.
    /// </summary>
    public static long GetMedalBonus(uint _lv, bool _total = false)
    {
        return (long)Mathf.Round(SpellBookLvUpFactorData.BaseMedalValue + (SpellBookLvUpFactorData.MedalNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv, SpellBookLvUpFactorData.MedalQuot))));

    }

    /// <summary>
    /// Level 1 and below cost BaseMedalCostValue; this guard also keeps level - 1 from wrapping
    /// around for level 0.
    /// </summary>
    public static long GetLvupPrice_MedalBonus(uint _lv)
    {
        if (_lv <= 1)
            return (SpellBookLvUpFactorData.BaseMedalCostValue);

        float medalCostFq = (SpellBookLvUpFactorData.MedalCostQuot);
        float mulAdd = (SpellBookLvUpFactorData.MedalPriceAddQuot);
        float gradeLvPrice = SpellBookLvUpFactorData.MedalLvPriceGrade; // 추가된 금액 감소량(고정)

        return (long)(SpellBookLvUpFactorData.BaseMedalCostValue + (SpellBookLvUpFactorData.MedalCostNorm * Mathf.Round(UtilManager.instance.CalcPow(_lv - 1, medalCostFq))));

    }
}
