/*
 * Computes combat results from two characters' DamageCalculationData: hit rolls, skill damage with
 * an optional critical roll, plain physical damage and an attacker's total attack. Attack and
 * defense are each a flat sum scaled by summed percent bonuses. Warrior and Wizard characters add
 * a summon-ability buff, and non-NPCs add a multiplier read through PlayerManager. Defense then
 * removes the share 2.5D/(A+2.5D) of attack A, and every damaging path returns at least 1.
 */
using UnityEngine;
using System;

public class DamageManager : ObteVex.IxbeTra
{
    private static DamageManager m_Instance;
    /// <summary>
    /// Creates the instance lazily. When MainManager exists it is added as a component to the
    /// object from CreateManager; otherwise it is constructed directly. Each new instance is
    /// initialized once.
    /// </summary>
    public static DamageManager instance
    {
        get
        {
            // AddComponent requires a Component, so the second test uses Unity's overloaded ==,
            // which also treats a destroyed component as null and so rebuilds it.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                {
                    m_Instance = CreateManager(typeof(DamageManager).Name).AddComponent<DamageManager>();
                }
                else
                {
                    m_Instance = new DamageManager();
                }

                m_Instance.Initialize();
            }

            return m_Instance;
        }
    }

    float RCFACTOR = 9;

    /// <summary>
    /// Random.Range(int, int) excludes this bound, so rolls fall in 1..100000.
    /// </summary>
    private readonly int m_nMaxPercent = 100001;      //누적 확률 최대값

    /// <summary>
    /// Scales a percent to the roll: 37.5% becomes 37500, which wins 37500 of the 100000 outcomes.
    /// </summary>
    private readonly int m_nCorrectionValue = 1000;   //100.00%를 소숫점 낮추기 위한 보정 값

    public override void Initialize()
    {
        base.Initialize();
    }


	/// <summary>
	/// Hit chance is 100 plus the attacker's accuracy bonuses minus the defender's dodge bonuses,
	/// clamped to 0..100. With accuracy 10 and dodge 25 the chance is 85, or 85000 on the roll
	/// scale. A chance of 0 never hits because rolls start at 1.
	/// </summary>
	public bool AccuracyValid(DamageCalculationData p_AttackerData, DamageCalculationData p_DefenderData, SkillDataInfo.SkillInfo p_SkillInfo, int p_HitIndex)
	{
		float fHitValue = (100.0f + p_AttackerData.fTOTAL_ACCURACY + p_AttackerData.dSUMMONATTRIBUTE_ACCURACY_RATIO) - (p_DefenderData.fTOTAL_DODGE + p_DefenderData.dSUMMONATTRIBUTE_DODGE_RATIO);

		if (fHitValue > 100f)
		{
			fHitValue = 100f; //최대 명중 확률 100%
		}
		else if (fHitValue < 0f)
		{
			fHitValue = 0f; //최소 명중 확률 0%
		}

		fHitValue *= m_nCorrectionValue;//확률의 소숫점 유지를 위한 보정계산
		int nKey = UnityEngine.Random.Range(1, m_nMaxPercent);

		if (nKey <= fHitValue)
		{
			return true;
		}

		return false;
	}

    /// <summary>
    /// Returns 0 if either character's data or the skill is null. p_bCri is only ever set to true
    /// here, so callers must reset it first. Dot skills use the midpoint item attack and skip the
    /// critical roll.
    /// </summary>
    public double DamageProcess(CharacterBase kAttacker, CharacterBase kDefender, SkillDataInfo.SkillInfo p_SkillInfo, int p_HitIndex, ref bool p_bCri, bool dotSkillType)
    {
		DamageCalculationData kAttackerData = kAttacker.damageCalculationData;
		DamageCalculationData kDefenderData = kDefender.damageCalculationData;
		eCharacter attackerType = kAttacker.m_CharacterType;
		eCharacter defenderType = kDefender.m_CharacterType;
        ISummonAbilities attackerAbility = kAttacker.SummonAbilities;
        ISummonAbilities defenderAbility = kDefender.SummonAbilities;

        bool bIsAttackerSynced = attackerType == eCharacter.eWarrior || attackerType == eCharacter.eWizard;
        bool bIsDefenderSynced = defenderType == eCharacter.eWarrior || defenderType == eCharacter.eWizard;


        if (kAttackerData == null || kDefenderData == null || p_SkillInfo == null)
        {
            return 0;
        }

        double dFinalDamage;
        double dAfterReduction;
        double dRatio;
        double dBattleDamage;

        double dFinalCriDamage;
        double dCriDmgClampValue;
        double dMaintainCriValue;

		double dTmpAttackBuff = 0;
		double dTmpDefenseBuff = 0;
		double dTmpCriRateBuff = 0;
		double dTmpCriPowerBuff = 0;

        // Runs before the attack sums so that any attacker fields it sets for this skill and hit
        // are in place. The sum is stored back into the attacker's fPHYSICAL_ATTACK, which
        // GetPhysicalDamage also overwrites.
        kAttackerData.SkillDataSetting(p_SkillInfo, p_HitIndex);

        if (dotSkillType)
        {
            kAttackerData.fPHYSICAL_ATTACK = kAttackerData.nCHAR_BASE_PHYSICAL_ATTACK
                                              + kAttackerData.fTOTAL_PHYSICAL_ATTACK_ADD
                                              + kAttackerData.fINC_ATTACK
                                              + kAttackerData.nSKILL_PHYSICAL_DAMAGE_ADD
											  + (kAttackerData.fITEM_FIX_ATTACK_MIN + kAttackerData.fITEM_FIX_ATTACK_MAX )/2;
        }
        else
        {
            kAttackerData.fPHYSICAL_ATTACK = kAttackerData.nCHAR_BASE_PHYSICAL_ATTACK
                                              + kAttackerData.fTOTAL_PHYSICAL_ATTACK_ADD
                                              + kAttackerData.fINC_ATTACK
                                              + kAttackerData.nSKILL_PHYSICAL_DAMAGE_ADD
                                              + UnityEngine.Random.Range(kAttackerData.fITEM_FIX_ATTACK_MIN, kAttackerData.fITEM_FIX_ATTACK_MAX);
        }
		
		// 기본 물리 공격력 업 처리
		if(bIsAttackerSynced)
		{
			// Warrior and Wizard attackers add their summon-ability buff through the ref argument;
			// other attackers keep 0.
			attackerAbility.AdditiveCharBuff(ref dTmpAttackBuff, ESummonAbilityCharBuff.eCHAR_PHYSICAL_ATTACK_UP_RATIO);
		}

		float fLocalMultiIfChild = 0;

		// For non-NPCs, the player stored under this object ID supplies a multiplier, and only its
		// part above 1 is added: 1.3 adds 0.3.
		if( attackerType != eCharacter.eNPC )
		{
			int identifier = kAttacker.m_IngameObjectID;
			PlayerInfo attacker = PlayerManager.instance.m_PlayerInfo[identifier];
			if(attacker.playerCharBase.damageCalculationData.fPHYSICAL_ATTACK_MULTI > 1)
			{
				fLocalMultiIfChild = attacker.playerCharBase.damageCalculationData.fPHYSICAL_ATTACK_MULTI - 1.0f;
			}
		}

		// For example, attack 200 with percent bonuses of 50 and an extra 0.2 gives 200 * (1 + 0.2
		// + 0.5) = 340.
		dFinalDamage = kAttackerData.fPHYSICAL_ATTACK * (1 + fLocalMultiIfChild + ((kAttackerData.dSUMMONATTRIBUTE_ATTACK_RATIO
																	  + kAttackerData.fTOTAL_PHYSICAL_ATTACK_RATIO																	  
                                                                      + kAttackerData.nSKILL_PHYSICAL_DAMAGE_RATIO
																	  + dTmpAttackBuff) * 0.01f));//기본 물리 공격력

		// 기본 물리 방어력 업 처리
		if(bIsDefenderSynced)
		{
			defenderAbility.AdditiveCharBuff(ref dTmpDefenseBuff, ESummonAbilityCharBuff.eCHAR_PHYSICAL_DEFENSE_UP_RATIO);
		}

		// Reset so that the attacker's extra multiplier does not carry over into the defense.
		fLocalMultiIfChild = 0;

		if( defenderType != eCharacter.eNPC )
		{
			int identifier = kDefender.m_IngameObjectID;
			PlayerInfo defender = PlayerManager.instance.m_PlayerInfo[identifier];
			if(defender.playerCharBase.damageCalculationData.fPHYSICAL_DEFENCE_MULTI > 1)
			{
				fLocalMultiIfChild = defender.playerCharBase.damageCalculationData.fPHYSICAL_DEFENCE_MULTI - 1.0f;
			}
		}

		dAfterReduction = kDefenderData.fTOTAL_DEFENSE_ADD * (1 + fLocalMultiIfChild + ((kDefenderData.fTOTAL_DEFENSE_RATIO
																					   + kDefenderData.dSUMMONATTRIBUTE_DEFENSE_RATIO
																	  				   + dTmpDefenseBuff)* 0.01f)); //기본 물리 방어력

        float fPlayerConst = 2.5f;

        // For attack 340 and defense 100 this is 250 / 590, about 0.424, which leaves battle
        // damage of about 195.9.
        dRatio = (dAfterReduction * fPlayerConst) / (dFinalDamage + (dAfterReduction * fPlayerConst));

        // Here the reduction is a percent: 20 gives 0.8.
        float fRadioFinalReductionDamage = 1f - (kDefenderData.fTOTAL_REDUCTION_DAMAGE_RATIO * 0.01f);


        dBattleDamage = dFinalDamage * (1.0 - dRatio);
		dMaintainCriValue = dBattleDamage;

		if (dotSkillType == false)
		{
			// 크리티컬 업
			if(bIsAttackerSynced)
			{
				attackerAbility.AdditiveCharBuff(ref dTmpCriRateBuff, ESummonAbilityCharBuff.eCHAR_CRITICAL_RATE_RATIO);
				attackerAbility.AdditiveCharBuff(ref dTmpCriPowerBuff, ESummonAbilityCharBuff.eCHAR_CRITICAL_POWER_RATIO);
			}

			// A critical power of 50 with no percent bonuses multiplies damage by 1.5.
			dCriDmgClampValue = kAttackerData.fTOTAL_CRITICL_POWER_ADD * (1+ (kAttackerData.fTOTAL_CRITICAL_POWER_RATIO 
																			  + kAttackerData.dSUMMONATTRIBUTE_CRITICAL_POWER_RATIO
																			  + (float)dTmpCriPowerBuff)* 0.01f);


			// Uses the same scale as AccuracyValid, so a rate of 12.5 succeeds on rolls up to
			// 12500.
			if (UnityEngine.Random.Range(1, m_nMaxPercent) <= ((kAttackerData.fTOTAL_CRITICAL_RATE 
																+ kAttackerData.dSUMMONATTRIBUTE_CRITICAL_RATE_RATIO
																+ dTmpCriRateBuff) * m_nCorrectionValue) )

			{
                //크리티컬 성공
                dFinalCriDamage = dMaintainCriValue * (1.0f + (dCriDmgClampValue * 0.01f));        //실제 들어갈 크리추 데미지

                p_bCri = true;

                if (dFinalCriDamage * fRadioFinalReductionDamage < 1) //최종 감소율 적용시 데미지 1이 나온다면 최종 감소율을 적용 할 필요가 없다.
                {
                    return 1.0d;
                }


                // For example, 195.9 * 1.5 * 0.8 returns about 235.
                return dFinalCriDamage * fRadioFinalReductionDamage;
			}
            else
            {
                dFinalDamage = dBattleDamage;			//실제 들어 갈 크리 미추 데미지
            }
		}
        else
        {
            dFinalDamage = dBattleDamage; //최종 데미지가 될 것이다.
        }

		// Non-critical and dot damage share this reduction and the floor of 1.
		dFinalDamage *= fRadioFinalReductionDamage;

        if (dFinalDamage < 1)
        {
            return 1.0d;
        }

        return dFinalDamage;
    }




    /// <summary>
    /// Adds no defender and writes nothing back. The result includes a fresh item attack roll, so
    /// repeated calls can differ. Percent bonuses include PvP and party attack.
    /// </summary>
    public double GetTotalAttackValue(CharacterBase cBase)
    {
        DamageCalculationData kData = cBase.damageCalculationData;
        bool bIsAttackerSynced = cBase.m_CharacterType == eCharacter.eWarrior || cBase.m_CharacterType == eCharacter.eWizard;
		double attackBuffValue = 0;

		double dFinalAttackValue;
        float fPhysicalAttack = kData.nCHAR_BASE_PHYSICAL_ATTACK + kData.PHYSICAL_ATTACK_UP_ADD + kData.fINC_ATTACK + UnityEngine.Random.Range(kData.fITEM_FIX_ATTACK_MIN, kData.fITEM_FIX_ATTACK_MAX);					  //기본 물리 공격력

		if(bIsAttackerSynced)
		{
			ISummonAbilities attackerAbility = cBase.SummonAbilities;
			attackerAbility.AdditiveCharBuff(ref attackBuffValue, ESummonAbilityCharBuff.eCHAR_PHYSICAL_ATTACK_UP_RATIO);
		}

		dFinalAttackValue = fPhysicalAttack * (1 + ((kData.dSUMMONATTRIBUTE_ATTACK_RATIO 
																		  + (kData.PHYSICAL_ATTACK_UP_RATIO + kData.fPVP_ATTACK_VALUE + kData.fPARTYPHYSICAL_ATTACK)
																	      + attackBuffValue)* 0.01f));//기본 물리 공격력

        return dFinalAttackValue;
    }

    /// <summary>
    /// This path has no skill, critical hit or player multiplier. It always uses the midpoint item
    /// attack.
    /// </summary>
    public double GetPhysicalDamage(CharacterBase kAttacker, CharacterBase kDefender, bool isNpc)
    {
        DamageCalculationData kAttackerData = kAttacker.damageCalculationData;
        DamageCalculationData kDefenderData = kDefender.damageCalculationData;
		eCharacter attackerType = kAttacker.m_CharacterType;
		eCharacter defenderType = kDefender.m_CharacterType;
        ISummonAbilities attackerAbility = kAttacker.SummonAbilities;
        ISummonAbilities defenderAbility = kDefender.SummonAbilities;

        bool bIsAttackerSynced = attackerType == eCharacter.eWarrior || attackerType == eCharacter.eWizard;
        bool bIsDefenderSynced = defenderType == eCharacter.eWarrior || defenderType == eCharacter.eWizard;


        if (kAttackerData == null || kDefenderData == null)
        {
            return 0;
        }

        double dFinalDamage;
        double dAfterReduction;
        double dRatio;
        double dBattleDamage;

		double dTmpAttackBuff = 0;
		double dTmpDefenseBuff = 0;

        kAttackerData.fPHYSICAL_ATTACK = kAttackerData.nCHAR_BASE_PHYSICAL_ATTACK 
                                              + kAttackerData.fTOTAL_PHYSICAL_ATTACK_ADD
                                              + kAttackerData.fINC_ATTACK
                                              + kAttackerData.nSKILL_PHYSICAL_DAMAGE_ADD
											  + (kAttackerData.fITEM_FIX_ATTACK_MIN + kAttackerData.fITEM_FIX_ATTACK_MAX )/2;
		// 기본 물리 공격력 업 처리
		if(bIsAttackerSynced)
		{
			attackerAbility.AdditiveCharBuff(ref dTmpAttackBuff, ESummonAbilityCharBuff.eCHAR_PHYSICAL_ATTACK_UP_RATIO);
		}

		dFinalDamage = kAttackerData.fPHYSICAL_ATTACK * (1 + ((kAttackerData.dSUMMONATTRIBUTE_ATTACK_RATIO
																	  + kAttackerData.fTOTAL_PHYSICAL_ATTACK_RATIO
																	  + dTmpAttackBuff) * 0.01f));//기본 물리 공격력

		// 기본 물리 방어력 업 처리
		if(bIsDefenderSynced)
		{
			defenderAbility.AdditiveCharBuff(ref dTmpDefenseBuff, ESummonAbilityCharBuff.eCHAR_PHYSICAL_DEFENSE_UP_RATIO);
		}
		dAfterReduction = kDefenderData.fTOTAL_DEFENSE_ADD * (1 + ((kDefenderData.fTOTAL_DEFENSE_RATIO
																	  + kDefenderData.dSUMMONATTRIBUTE_DEFENSE_RATIO
																	  + dTmpDefenseBuff)* 0.01f)); //기본 물리 방어력

        float fPlayerConst = 2.5f;

        dRatio = (dAfterReduction * fPlayerConst) / (dFinalDamage + (dAfterReduction * fPlayerConst));


        // This ratio is subtracted as is, with no 0.01 scaling: 0.2 gives 0.8.
        float fRadioFinalReductionDamage = 1f - kDefenderData.fITEM_REDUCTION_DAMAGE_RATIO;


        dBattleDamage = dFinalDamage * (1 - dRatio);
        dFinalDamage = dBattleDamage * fRadioFinalReductionDamage;
        
        if (dFinalDamage < 1)
        {
            return 1;
        }

        return dFinalDamage;
    }

    /// <summary>
    /// Negative values become 0; all other values are returned unchanged.
    /// </summary>
    public float MinusChange(float p_fValue)
    {
        if (p_fValue < 0)
        {
            return 0;
        }

        return p_fValue;
    }

    public void Clear()
    { 
    
    }
}
