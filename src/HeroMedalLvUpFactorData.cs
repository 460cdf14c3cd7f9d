/*
 * Computes summon experience caps, enchant stat growth and enchant costs from row 0 of the NPC
 * factor table and from the level-up table. Each method reads its factors through Factor at call
 * time. Nothing is cached or stored.
 */
using UnityEngine;

/// <summary>
/// 소환수(영웅 메달) 레벨업과 강화 수치. NPC_FACTOR_DATA 0번 줄을 읽으며, 비용 식은 로컬 서버(DsLocalMachine)와 같다.
/// </summary>
public static class HeroMedalLvUpFactorData
{
	static CExcelData_NPC_FACTOR_DATA Factor { get { return CExcelData_NPC_FACTOR_DATA.instance; } }

	// 레벨 50개 단위로 경험치 표를 돌려 쓰고, 단위 수^QUOT * NORM을 더한다.
	public static long GetSummonMaxExp(long level)
	{
		// Level 51 gives mod 0 and block 1. Level 0 or below gives a negative mod, which takes the
		// fixed fallback below.
		int mod = (int)((level - 1) % 50);
		CExcelData_LEVELUP_DATA kLevelUp = CExcelData_LEVELUP_DATA.instance;
		if (mod < 0 || mod >= kLevelUp.LEVELUP_DATABASE_nRecordCount)
			return 105;
		int expQuot = (int)Factor.NPC_FACTOR_DATABASE_GetPET_EXP_QUOT(0);
		// The cast back to int drops the fraction, so the exponent rises by 1 only once the steps
		// reach 40, at level 3600.
		if (level > 1600)
			expQuot = (int)(expQuot + (0.025f * ((int)((level - 1600) / 50))));
		// Level 101 with QUOT 2 gives block 2 and blockPow 4.
		double blockPow = Mathf.Round(Mathf.Pow((int)((level - 1) / 50), expQuot));
		return (long)(Factor.NPC_FACTOR_DATABASE_GetPET_EXP_NORM(0) * blockPow + kLevelUp.LEVELUP_DATABASE_GetNEXT_EXP(mod));
	}

	public static float GetEnchantUpAbilityAttack(float fNow, int nEnchantLevel, int nGrade)
	{
		return EnchantUp(fNow, nEnchantLevel, nGrade, Factor.NPC_FACTOR_DATABASE_GetPET_ENCHANT_ATTDEF_START(0), Factor.NPC_FACTOR_DATABASE_GetPET_ENCHANT_ATTDEF_NORM(0), Factor.NPC_FACTOR_DATABASE_GetPET_ENCHANT_ATTDEF_QUOT(0));
	}

	public static float GetEnchantUpAbilityDefense(float fNow, int nEnchantLevel, int nGrade)
	{
		// Defense reuses the attack factors, so both stats grow alike.
		return GetEnchantUpAbilityAttack(fNow, nEnchantLevel, nGrade);
	}

	public static float GetEnchantUpAbilityHP(float fNow, int nEnchantLevel, int nGrade)
	{
		return EnchantUp(fNow, nEnchantLevel, nGrade, Factor.NPC_FACTOR_DATABASE_GetPET_ENCHANT_HP_START(0), Factor.NPC_FACTOR_DATABASE_GetPET_ENCHANT_HP_NORM(0), Factor.NPC_FACTOR_DATABASE_GetPET_ENCHANT_HP_QUOT(0));
	}

	// 강화 증가율(%) = START + NORM * round(레벨^QUOT), 등급(별) 배율을 곱한다.
	static float EnchantUp(float fNow, int nEnchantLevel, int nGrade, float fStart, float fNorm, float fQuot)
	{
		// With START 5, NORM 2, QUOT 1, level 3 and ratio 1, the rate is 11, and fNow grows by
		// 11%.
		float fRate = (fStart + fNorm * Mathf.Round(Mathf.Pow(nEnchantLevel, fQuot))) * GradeRatio(nGrade);
		return fNow * (1.0f + fRate * 0.01f);
	}

	static float GradeRatio(int nGrade)
	{
		switch (nGrade)
		{
			case 2: return Factor.NPC_FACTOR_DATABASE_GetPET_TWOSTAR_RATIO(0);
			case 3: return Factor.NPC_FACTOR_DATABASE_GetPET_THREESTAR_RATIO(0);
			case 4: return Factor.NPC_FACTOR_DATABASE_GetPET_FOURSTAR_RATIO(0);
			case 5: return Factor.NPC_FACTOR_DATABASE_GetPET_FIVESTAR_RATIO(0);
			// Any grade outside 2 to 5, 0 included, uses the one-star ratio.
			default: return Factor.NPC_FACTOR_DATABASE_GetPET_ONESTAR_RATIO(0);
		}
	}

	public static double GetEnchantRequireGoldPrice(int nextLevel)
	{
		double levelPow = Mathf.Round(Mathf.Pow(nextLevel, Factor.NPC_FACTOR_DATABASE_GetPET_GOLD_QUOT(0)));
		return Mathf.Round((float)(Factor.NPC_FACTOR_DATABASE_GetPET_GOLD_START(0) + Factor.NPC_FACTOR_DATABASE_GetPET_GOLD_NORM(0) * levelPow));
	}

	public static int GetEnchantRequireStonePrice(int nextLevel)
	{
		// Integer division: with NORM 10, levels 1 to 10 cost START, and level 11 costs START + 1.
		return Factor.NPC_FACTOR_DATABASE_GetUPGRADE_STONE_START(0) + (nextLevel - 1) / Factor.NPC_FACTOR_DATABASE_GetUPGRADE_STONE_NORM(0);
	}
}
