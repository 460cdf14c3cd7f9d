/*
 * Keeps the buffs, debuffs and hit reactions active on one character, decides whether a new one
 * may be applied, and drives them every frame. The static factories build buffs from pooled
 * objects. AddBuff then runs each one through the resist roll, the reaction priority rules and the
 * shield guard break, and inserts it at index 0 of m_BuffDatas, so the list runs from newest to
 * oldest. While a buff is active, PushBuffDataValue and PopBuffDataValue add its value to a
 * running total per affect code and count action locks per eBuffCharDisable slot. UpdateBuff
 * advances each buff, counts down its lifetime and removes ended entries, returning them to their
 * pool and dropping them from the on-screen lists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BuffController
{
    /// <summary>
    /// Limit for each on-screen list. AddBuff evicts older visible entries while a list holds this
    /// many or more, so after an insertion a list settles at seven entries when there are enough
    /// older ones to evict.
    /// </summary>
    private const int m_iMaxVisibleBuff = 8;
    /// <summary>
    /// Result of the public AddBuff. eRESIST means CheckAddAble refused the buff. eNONE means the
    /// input was null or the reaction priority rules refused it. eSUCCESS covers insertion, a merge
    /// into an existing frozen reaction, and acceptance in check-only mode.
    /// </summary>
    public enum eBuffResult
    {
        eNONE,
        eSUCCESS,
        eRESIST
    }

    /// <summary>
    /// Slot indices into m_CharDisable and into each buff's m_iCharDisable; eMAX gives the array
    /// size.
    /// </summary>
    public enum eBuffCharDisable
    {
        eATTACK,
        eMOVE,
        eITEM,
        eSKILL,
        eMAX,
    }

    /// <summary>
    /// Chooses which removal flag DelBuffCondition tests on each non-reaction buff. eLOGOUT has no
    /// case there, so it only triggers the handling that ignores the condition.
    /// </summary>
    public enum eBuffDeleteCondition
    {
        eDEAD,
        eLOGOUT,
        eSTAGEOUT,
        eHit
    }
    public CharacterBase m_CharBase;      // 캐릭터 뼈대 클래스

    public ObjectPool< BuffData_Calculation > m_pBuffPoolCalculation ;      // 버프 수학 연산 전형 클래스
    public ObjectPool< BuffData_ReAction >    m_pBuffPoolReAction;          // 버프 어떤 동작 관리 클래스
    /// <summary>
    /// Holds every active entry, reactions included. Because AddBuff always inserts at index 0,
    /// forward loops meet the newest entry first and backward loops meet the oldest first.
    /// </summary>
    private List<BuffData> m_BuffDatas = new List<BuffData>();              // 캐릭터에 설정된 버프, 디버프
	
	/// <summary>
	/// Holds only eBUFF entries that passed the display test in the private AddBuff, capped through
	/// m_iMaxVisibleBuff.
	/// </summary>
	private List<BuffData> m_VisibleBuffDatas = new List<BuffData>();       // 캐릭터에 설정된 화면 표시 버프
    private List<BuffData> m_DeBuffDatas = new List<BuffData>();            // 캐릭터에 설정된 화면 표시 디버프

	/// <summary>
	/// Holds the eDEBUFF counterpart of m_VisibleBuffDatas, filled and capped the same way.
	/// </summary>
	private List<BuffData> m_VisibleDeBuffDatas = new List<BuffData>();     // 현재 캐릭터에 설정된 화면 표시용 디버프
	
    /// <summary>
    /// Running total per affect code. PushBuffDataValue adds a buff's m_AffectValue and
    /// PopBuffDataValue subtracts it. For example, two pushed buffs of values 100 and 50 on one
    /// code give 150, and popping the first leaves 50.
    /// </summary>
    private long[] m_BuffAffectData = new long[(int)eAffectCode.eMAX];                        // 버프 적용 수치
    /// <summary>
    /// Counts locks per slot rather than storing a flag, so overlapping buffs that lock the same
    /// action nest instead of clearing each other.
    /// </summary>
    private int[] m_CharDisable = new int[(int)eBuffCharDisable.eMAX];		// 캐릭터 캐릭터 잠굼

    /// <summary>
    /// Post-incremented on each insertion to stamp m_uiBuffIndex, so entries carry increasing
    /// numbers in the order they were added.
    /// </summary>
    public uint m_uiBuffIndexer;

    public bool m_AddBuffFlag;

	/// <summary>
	/// Each controller owns two pools. The factories draw from the target controller's pools,
	/// except HP drain, which draws from the source character's controller.
	/// </summary>
	public BuffController( CharacterBase p_CharBase )
	{
        m_CharBase = p_CharBase;							// 버프 타깃 캐릭터 설정
        m_pBuffPoolCalculation = new ObjectPool<BuffData_Calculation>(() => { return new BuffData_Calculation(); }, 24);           // 버프 수학 연산 전형 클래스 메모리 저장 초기 카운트
        m_pBuffPoolReAction = new ObjectPool<BuffData_ReAction>(() => { return new BuffData_ReAction(); }, 8);                   // 버프 어떤 동작 관리 클래스 메모리 저장 초기 카운트
    }
	
	/// <summary>
	/// Returns the live list rather than a copy, so the caller sees later insertions and removals.
	/// </summary>
	public List<BuffData> ListBuffDatas
	{
		get
		{
			return m_BuffDatas;
		}
	}
    /// <summary>
    /// 버프 관리자 파괴
    /// </summary>
    public void DestroyBuffController()
    {
        // Releases the owner, the main list, the debuff list, the totals and both pools.
        if (m_CharBase != null)
        {
            m_CharBase = null;
        }
        if (m_BuffDatas != null) //버프 리스트
        {
            m_BuffDatas.Clear();
            m_BuffDatas = null;
        }
        if (m_DeBuffDatas != null)
        {
            m_DeBuffDatas.Clear();
            m_DeBuffDatas = null;
        }
        if (m_BuffAffectData != null)
        {
            m_BuffAffectData = null;
        }
        if (m_pBuffPoolCalculation != null)
        {
            m_pBuffPoolCalculation.Clear();
            m_pBuffPoolCalculation = null;
        }
        if (m_pBuffPoolReAction != null)
        {
            m_pBuffPoolReAction.Clear();
            m_pBuffPoolReAction = null;
        }
        // pNewSkill is static, so nulling it drops the shared template for every controller; the
        // next factory call builds a new one.
        if (pNewSkill != null)
        {
            pNewSkill = null;
        }
    }

    /// <summary>
    /// 현재 적용 중인 버프 데이터를 가져 온다
    /// </summary>
    /// <returns></returns>
    public List<BuffData> GetUIBuffData()
	{
		// Returns the live visible-buff list; only the private AddBuff and RemoveBuff change it.
		return m_VisibleBuffDatas;
	}
	
	/// <summary>
	/// 현재 적용 중인 디버프 데이터를 가져 온다
	/// </summary>
	/// <returns></returns>
	public List<BuffData> GetUIDeBuffData()
	{
		// Returns the live visible-debuff list, kept in step with m_BuffDatas by the private
		// AddBuff and RemoveBuff.
		return m_VisibleDeBuffDatas;
	}

    /// <summary>
    /// 적용 가능 체크
    /// </summary>		
    /// <param name="p_kBuffInfo"></param>
    /// <returns></returns>
    public bool CheckAddAble(BuffData p_kBuffInfo)
    {
        // Resist percentage for the roll. It stays 0 for eBLIND, eCOUNTERATTACK, eATTACKED and any
        // trait the switch does not list.
        float fResist = 0;       // 저항

        // Character types without a case skip every check and reach the final return true.
        switch (m_CharBase.m_CharacterType)
        {
            case eCharacter.eWarrior:
            case eCharacter.eWizard:
            case eCharacter.eArcher:
                {
                    // 캐릭터가 죽었으면 버프를 받을 수 없다.
                    if (m_CharBase.m_CharState == CHAR_STATE.DEATH)
                    {
                        // Only the three player classes refuse buffs on death; hero NPCs and NPCs
                        // have no death check here.
                        return false;
                    }
                    // 버프, 액티브 타입이면 저항 체크 없이 바로 패스
                    if (p_kBuffInfo.m_iType == eBuffType.eBUFF ||
                        p_kBuffInfo.m_iType == eBuffType.eACTIVE)
                    {
                        return true;
                    }
                    // Every listed trait group reads the same fTOTAL_DEBUFF_RESIST value.
                    DamageCalculationData Data = m_CharBase.damageCalculationData;
                    // 나머지 인 경우는 저항 체크
                    switch (p_kBuffInfo.m_eTrait)
                    {
                        case eBuff_Trait.eKNOCKBACK:
                        case eBuff_Trait.eAIRBORNE:
                        case eBuff_Trait.eDOWN:
                        case eBuff_Trait.ePULLING:
                            fResist = Data.fTOTAL_DEBUFF_RESIST;
                            break;
                        case eBuff_Trait.eBLEEDING:
                        case eBuff_Trait.eBURN:
                        case eBuff_Trait.ePOISION:                        
                            fResist = Data.fTOTAL_DEBUFF_RESIST;
                            break;
                        case eBuff_Trait.ePAIN:
                            fResist = Data.fTOTAL_DEBUFF_RESIST;
                            break;
                        case eBuff_Trait.eSTUNNED:
                        case eBuff_Trait.ePANIC:
                        case eBuff_Trait.eSLEEP:
                        case eBuff_Trait.eMOVEIMPAIR:
                        case eBuff_Trait.eFROZEN:
                        case eBuff_Trait.eTAUNT:
                        case eBuff_Trait.eSILENCE:
                            fResist = Data.fTOTAL_DEBUFF_RESIST;
                            break;
                        case eBuff_Trait.eBLIND:                            
                            break;
                        case eBuff_Trait.eCOUNTERATTACK:
                            break;
                        case eBuff_Trait.eATTACKED:
                            break;
                    }

                    // The float is truncated before the roll. For example, fResist 37.9 becomes
                    // 37, and a true result refuses the buff, which AddBuff reports as eRESIST.
                    if (UtilManager.instance.RandomPercent((int)fResist))
                    {
                        return false;
                    }
                }
                break;
            // Hero NPCs follow the same steps as the player classes but add a hit-reaction guard
            // before the roll.
            case eCharacter.eHERONPC:
                {
                    // 버프, 액티브 타입이면 저항 체크 없이 바로 패스
                    if (p_kBuffInfo.m_iType == eBuffType.eBUFF ||
                        p_kBuffInfo.m_iType == eBuffType.eACTIVE)
                    {
                        return true;
                    }

                    DamageCalculationData Data = m_CharBase.damageCalculationData;

                    // 나머지 인 경우는 저항 체크
                    switch (p_kBuffInfo.m_eTrait)
                    {
                        case eBuff_Trait.eKNOCKBACK:
                        case eBuff_Trait.eAIRBORNE:
                        case eBuff_Trait.eDOWN:
                        case eBuff_Trait.ePULLING:
                            fResist = Data.fTOTAL_DEBUFF_RESIST;
                            break;
                        case eBuff_Trait.eBLEEDING:
                        case eBuff_Trait.eBURN:
                        case eBuff_Trait.ePOISION:
                            fResist = Data.fTOTAL_DEBUFF_RESIST;
                            break;
                        case eBuff_Trait.ePAIN:
                            fResist = Data.fTOTAL_DEBUFF_RESIST;
                            break;
                        case eBuff_Trait.eSTUNNED:
                        case eBuff_Trait.ePANIC:
                        case eBuff_Trait.eSLEEP:
                        case eBuff_Trait.eMOVEIMPAIR:
                        case eBuff_Trait.eFROZEN:
                        case eBuff_Trait.eTAUNT:
                        case eBuff_Trait.eSILENCE:
                            fResist = Data.fTOTAL_DEBUFF_RESIST;
                            break;
                        case eBuff_Trait.eBLIND:
                            break;
                        //카운터 어택은 상호 작요 금지
                        case eBuff_Trait.eCOUNTERATTACK:
                            break;
                        //공격 당햇을때의 리액션을 모션 재생불가 상태에서는 재생 금지
                        case eBuff_Trait.eATTACKED:
                            break;
                    }

                    // m_CharAi is cast straight to HeroNpcAI, so a hero NPC's AI must be that
                    // type. While the current pattern cannot be cancelled, eATTACKED reactions are
                    // refused without a roll.
                    if (((HeroNpcAI)m_CharBase.m_CharAi).m_NpcAI_Pattern != null && 
                        ((HeroNpcAI)m_CharBase.m_CharAi).m_NpcAI_Pattern.IsCancelAble() == false &&
                        p_kBuffInfo.m_eTrait == eBuff_Trait.eATTACKED )
                    {
                        return false;
                    }

                    if (UtilManager.instance.RandomPercent((int)fResist))
                    {
                        return false;
                    }
                }
                break;
            case eCharacter.eNPC:
                {
                    // 버프, 액티브 타입이면 저항 체크 없이 바로 패스
                    if (p_kBuffInfo.m_iType == eBuffType.eBUFF ||
                        p_kBuffInfo.m_iType == eBuffType.eACTIVE)
                    {
                        return true;
                    }

                    // While an eGROGGY_N entry is present, every non-beneficial effect is refused,
                    // before the super armor and resist steps.
                    if ( FindGroggy() )
                    {
                        return false;
                    }

					// Super armor refuses everything except the groggy trait and raises
					// m_bBossSuperArmor on the owner as a side effect of the check.
					if( FindSuperArmor() && p_kBuffInfo.m_eTrait != eBuff_Trait.eGROGGY )
					{
						m_CharBase.m_bBossSuperArmor = true;
						return false;
					}
                    
                    DamageCalculationData Data = m_CharBase.damageCalculationData;

                    // 나머지 인 경우는 저항 체크
                    switch (p_kBuffInfo.m_eTrait)
                    {
                        case eBuff_Trait.eKNOCKBACK:
                        case eBuff_Trait.eAIRBORNE:
                        case eBuff_Trait.eDOWN:
                        case eBuff_Trait.ePULLING:
                            fResist = Data.fTOTAL_DEBUFF_RESIST;
                            break;
                        case eBuff_Trait.eBLEEDING:
                        case eBuff_Trait.eBURN:
                        case eBuff_Trait.ePOISION:
                            fResist = Data.fTOTAL_DEBUFF_RESIST;
                            break;
                        case eBuff_Trait.ePAIN:
                            fResist = Data.fTOTAL_DEBUFF_RESIST;
                            break;
                        case eBuff_Trait.eSTUNNED:
                        case eBuff_Trait.ePANIC:
                        case eBuff_Trait.eSLEEP:
                        case eBuff_Trait.eMOVEIMPAIR:
                        case eBuff_Trait.eFROZEN:
                        case eBuff_Trait.eTAUNT:
                        case eBuff_Trait.eSILENCE:
                            fResist = Data.fTOTAL_DEBUFF_RESIST;
                            break;
                        case eBuff_Trait.eBLIND:
                            break;
                        //카운터 어택은 상호 작요 금지
                        case eBuff_Trait.eCOUNTERATTACK:
                            break;
                        //공격 당햇을때의 리액션을 모션 재생불가 상태에서는 재생 금지
                        case eBuff_Trait.eATTACKED:
                            break;
                    }

                    // This cast to NpcAI requires an NPC's AI to be of that type; the hit-reaction
                    // guard then matches the hero NPC case.
                    if( ((NpcAI)m_CharBase.m_CharAi).m_NpcAI_Pattern != null && 
                        ((NpcAI)m_CharBase.m_CharAi).m_NpcAI_Pattern.IsCancelAble() == false &&
                        p_kBuffInfo.m_eTrait == eBuff_Trait.eATTACKED )
                    {
                        return false;
                    }

                    if (UtilManager.instance.RandomPercent((int)fResist))
                    {
                        return false;
                    }
                }
                break;
        }


        // Reached by buffs that survived the roll and by character types without a case.
        return true;
    }

    /// <summary>
    /// 버프 추가(방식에 따라 작동한다)
    /// </summary>
    /// <param name="p_kBuffInfo"></param>
    /// <param name="p_bCheck"></param>
    public eBuffResult AddBuff(BuffData p_kBuffInfo, bool p_bCheck = false)
    {
		// Null input returns eNONE before anything is pooled or changed.
		if( p_kBuffInfo == null )
		{
			return eBuffResult.eNONE;
		}
		
        // Stays 0, so the private AddBuff always inserts at the front of m_BuffDatas.
        int iBuffIndex = 0;
        // m_bDontprevent bypasses all of CheckAddAble, including the death, groggy and super armor
        // refusals.
        if( !p_kBuffInfo.m_bDontprevent )
		{
			if( CheckAddAble( p_kBuffInfo ) == false )
			{
				// A refused buff is marked failed and returned to its pool here, so the caller's
				// reference points at a pooled object afterwards.
				p_kBuffInfo.Fail();
				FreeBuff( p_kBuffInfo );
			
				return eBuffResult.eRESIST;
			}
		}			
		
        // 리액션 형 버프
        if (p_kBuffInfo.m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION)
		{
            BuffData_ReAction frontReactionBuff;
            // The cast is valid because the style is REACTION. Only REACTION-type reactions go
            // through the priority rules; CROWDCONTROL reactions take the else branch.
            if (((BuffData_ReAction)p_kBuffInfo).m_iReActionType == BuffData_ReAction.eReActionType.REACTION)
			{
                {
					bool bApply = false;
                    // The front reaction is the newest other REACTION entry that is not ended or
                    // failed. The incoming buff is not yet in the list, so it cannot match itself.
                    if( (frontReactionBuff = FindFrontReActionBuff( p_kBuffInfo, BuffData_ReAction.eReActionType.REACTION ) ) != null )
                    {	
                        // Each case lists which incoming codes may override the current front
                        // reaction. Codes a case does not list leave bApply false, and the buff is
                        // refused. For example, with a front eKNOCK_BACK_N, an incoming
                        // eAIRBORNE_N applies but an incoming ePUSHING is refused with eNONE.
                        switch( frontReactionBuff.m_AffectCode )
						{
							// A close-range knockback in front accepts only pulling, frozen, screw
							// and standup; other movement reactions are refused.
							case eAffectCode.eKNOCKBACK_INT_2:
								switch( p_kBuffInfo.m_AffectCode )
								{
									case eAffectCode.eAIRBORNE_N:				
									case eAffectCode.eDOWN_N:
									case eAffectCode.eKNOCK_BACK_N:
									case eAffectCode.eKNOCKBACK_INT_2:
									case eAffectCode.ePUSHING:										
										break;
									case eAffectCode.ePULLING_N:
									case eAffectCode.eFROZEN_N:
									case eAffectCode.eSCREW:
                                    case eAffectCode.eSTANDUP:
                                        bApply = true;
										break;
								}
								break;
							case eAffectCode.eKNOCK_BACK_N:
								switch( p_kBuffInfo.m_AffectCode )
								{
									case eAffectCode.eKNOCK_BACK_N:
									case eAffectCode.ePUSHING:
										break;
									case eAffectCode.eAIRBORNE_N:
									case eAffectCode.eDOWN_N:
									case eAffectCode.ePULLING_N:
									case eAffectCode.eFROZEN_N:
									case eAffectCode.eKNOCKBACK_INT_2:
									case eAffectCode.eSCREW:
									case eAffectCode.eSTANDUP:
										bApply = true;
										break;
								}
								break;
							// A down in front refuses knockbacks, pushes and further downs, but
							// accepts airborne, pulling, frozen, screw and standup.
							case eAffectCode.eDOWN_N:
								switch( p_kBuffInfo.m_AffectCode )
								{
									case eAffectCode.eDOWN_N:
									case eAffectCode.eKNOCK_BACK_N:
									case eAffectCode.eKNOCKBACK_INT_2:
									case eAffectCode.ePUSHING:
										break;
									case eAffectCode.eAIRBORNE_N:				
									case eAffectCode.ePULLING_N:
									case eAffectCode.eFROZEN_N:
									case eAffectCode.eSCREW:
                                    case eAffectCode.eSTANDUP:
                                        bApply = true;
										break;
								}
								break;
							// Standup is refused while airborne is in front, unlike the knockback
							// and down cases.
							case eAffectCode.eAIRBORNE_N:
								switch( p_kBuffInfo.m_AffectCode )
								{
									case eAffectCode.eAIRBORNE_N:				
									case eAffectCode.eDOWN_N:
									case eAffectCode.eKNOCK_BACK_N:
									case eAffectCode.eKNOCKBACK_INT_2:
                                    case eAffectCode.ePUSHING:
                                    case eAffectCode.eSTANDUP:
                                        break;
									case eAffectCode.ePULLING_N:
									case eAffectCode.eFROZEN_N:
									case eAffectCode.eSCREW:
										bApply = true;
										break;
								}
								break;
							// With pulling in front, another pull, a push or a standup is refused;
							// the rest apply.
							case eAffectCode.ePULLING_N:
								switch( p_kBuffInfo.m_AffectCode )
								{									
									case eAffectCode.eAIRBORNE_N:				
									case eAffectCode.eDOWN_N:
									case eAffectCode.eKNOCK_BACK_N:									
									case eAffectCode.eFROZEN_N:
									case eAffectCode.eKNOCKBACK_INT_2:
									case eAffectCode.eSCREW:
										bApply = true;
										break;
									case eAffectCode.ePULLING_N:
										break;
								    case eAffectCode.ePUSHING:
								        break;
                                    case eAffectCode.eSTANDUP:
                                        break;
								}								
								break;
                            // With standup in front, every movement reaction applies except push
                            // and another standup.
                            case eAffectCode.eSTANDUP:
                                switch( p_kBuffInfo.m_AffectCode )
								{									
									case eAffectCode.eAIRBORNE_N:				
									case eAffectCode.eDOWN_N:
									case eAffectCode.eKNOCK_BACK_N:									
									case eAffectCode.ePULLING_N:
									case eAffectCode.eFROZEN_N:
									case eAffectCode.eKNOCKBACK_INT_2:
									case eAffectCode.eSCREW:
										bApply = true;
										break;
								    case eAffectCode.ePUSHING:
								        break;
                                    case eAffectCode.eSTANDUP:
                                        break;
								}								
								break;
							// With a push in front, anything but another push applies.
							case eAffectCode.ePUSHING:
								if( p_kBuffInfo.m_AffectCode != eAffectCode.ePUSHING )
								{
									bApply = true;
								}
								break;
							// A screw in front leaves bApply false, so every incoming REACTION is
							// refused until the screw ends.
							case eAffectCode.eSCREW:
								break;
							// 스킬에 의해 리액션이 걸린 경우는 
							// 슆드 가드 액션이 무시 된다
							case eAffectCode.eGUARDBREAK:
							{
								//shieldguard_press 풀어주기
								m_CharBase.m_bGuardPress = false;
								
								// A guard break in front releases the shield guard hold before the
								// incoming reaction is accepted.
								m_CharBase.ShieldGuard_Unlock();
								if(m_CharBase.m_IngameObjectID == PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.m_IngameObjectID)
								{
								}
								
								bApply = true;
							}
							break;
                            // The loop compares entries with the incoming buff's own affect code.
                            // If any entry has the same code, that entry is restarted with the
                            // incoming data, the incoming object is pooled, and eSUCCESS is
                            // returned without a new insertion.
                            case eAffectCode.eFROZEN_N:
                                {
                                    // 들어온 페이스가 프로즌이면 이전 프로즌이 있는지 체크~
                                    for (int i = 0; i < m_BuffDatas.Count; i++)
                                    {
                                        if (m_BuffDatas[i].m_AffectCode == p_kBuffInfo.m_AffectCode)
                                        {
                                            m_BuffDatas[i].ReStart(p_kBuffInfo);
                                            FreeBuff(p_kBuffInfo);
                                            return eBuffResult.eSUCCESS;
                                        }
                                    }
                                    bApply = true;
                                    break;
                                }
						}

                        // Priority refusals return eNONE rather than eRESIST, so callers can tell
                        // a lost priority contest from a resisted effect.
                        if( bApply == false )
                        {
                            p_kBuffInfo.Fail();
                            FreeBuff(p_kBuffInfo);

                            return eBuffResult.eNONE;
                        }
                    }
                    else
                    {
                        // The guard break test only runs when no front reaction exists and the
                        // call is not check-only.
                        if( p_bCheck == false )
                        {
                            switch( p_kBuffInfo.m_AffectCode )
                            {
                                case eAffectCode.eAIRBORNE_N:
                                case eAffectCode.eDOWN_N:
                                case eAffectCode.eKNOCK_BACK_N:									
								case eAffectCode.ePULLING_N:								
								case eAffectCode.eFROZEN_N:
                                case eAffectCode.eKNOCKBACK_INT_2:
                                case eAffectCode.ePUSHING:
                                case eAffectCode.eSCREW:
                                {
									// Only the listed movement reactions can break a raised shield
									// guard; other codes pass through to insertion.
									if( m_CharBase.m_GuardState == SHIELDGUARD_STATE.eGUARDING )
									{
										// The break is resolved locally when offline, when an NPC
										// attacks during host play, or when a non-NPC attacker has
										// charUniqID 0.
										if( InGameManager.instance.m_bOffLine 
										||  (p_kBuffInfo.m_SourceChar.m_CharacterType == eCharacter.eNPC && InGameManager.instance.m_bHostPlay) 
										||  (p_kBuffInfo.m_SourceChar.m_CharacterType != eCharacter.eNPC && p_kBuffInfo.m_SourceChar.charUniqID == 0))
										{

											// The incoming reaction is discarded, the guard state
											// is set to eBREAK and the attack index is reset. A
											// new eGUARDBREAK reaction from the same source then
											// goes through AddBuff with the same p_bCheck, and its
											// result becomes this call's result.
											p_kBuffInfo.Fail();
											FreeBuff(p_kBuffInfo);
											
											m_CharBase.m_GuardState = SHIELDGUARD_STATE.eBREAK;
											m_CharBase.StopMagicianGuardEff();
											m_CharBase.m_bGuardPress = false;
											m_CharBase.InitCurrAttackIndex();
											return AddBuff( CreateAttackReActionFactory( p_kBuffInfo.m_SourceChar, this, eAffectCode.eGUARDBREAK), p_bCheck );
										}
									}
                                }
									break;
                            }
                        }
                    }
                }
            }
            else
            {
                BuffData_ReAction OldReationBuff = null;
                // CROWDCONTROL path. It looks for an entry with the same type, group and affect
                // code, and for the newest active REACTION entry.
                BuffData_ReAction ReactionBuff = (BuffData_ReAction)FindSameReActionBuff(p_kBuffInfo);
                OldReationBuff = FindFrontReActionBuff(p_kBuffInfo, BuffData_ReAction.eReActionType.REACTION);
                if (ReactionBuff != null || (OldReationBuff != null && p_kBuffInfo.m_fLifeTime == 0))
                {
                    // An existing eATTACKED entry is set back to eSTART and replayed through
                    // ReActionPlay. The incoming buff is still inserted below, so both entries
                    // remain in the list.
                    if (ReactionBuff != null && ReactionBuff.m_AffectCode == eAffectCode.eATTACKED)
                    {
                        ReactionBuff.m_BuffState = BuffData.eBuffState.eSTART;
                        ReActionPlay(ReactionBuff);
                    }
                }
            }
        }
		
		// In check-only mode, a buff that passed every rule is pooled and reported as eSUCCESS
		// without being inserted. Side effects already taken, such as a frozen restart or a guard
		// unlock, remain.
		if( p_bCheck )
		{
			FreeBuff( p_kBuffInfo );
            return eBuffResult.eSUCCESS;
		}
		
		// 해당 버프 추가
        AddBuff( iBuffIndex, p_kBuffInfo );
		// Start is called only after the entry has been inserted into m_BuffDatas.
		p_kBuffInfo.Start();
        return eBuffResult.eSUCCESS;
    }

    public bool InsertBuff()
    {
        return false;
    }

    public bool DelBuffCondition( eBuffDeleteCondition p_eDeleteCondition )
    {
        // Entries are only ended or adjusted here, never removed from m_BuffDatas. Removal follows
        // in UpdateBuff once an entry's state reads eEND or eFAIL.
        for( int i = m_BuffDatas.Count - 1 ; i >= 0 ; --i )
        {
			// REACTION-type reactions are handled by their reaction category whatever the delete
			// condition is. Their own removal flags are not tested.
			if( m_BuffDatas[i].m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION
	         && ((BuffData_ReAction)m_BuffDatas[i]).m_iReActionType == BuffData_ReAction.eReActionType.REACTION )
			{				
				// Knockback, airborne, pulling, pushing and guard break reactions are left to run
				// out. Stun, knockdown and panic lose their special time. Standup, screw and
				// frozen are ended at once.
				switch( SkillDataManager.instance.GetReactionType( m_BuffDatas[i].m_AffectCode ) )
				{
				case eREACTION_TYPE.eKNOCKBACK:
				case eREACTION_TYPE.eKNOCKBACK_INT_2:					
                case eREACTION_TYPE.eAIRBONE:                
				case eREACTION_TYPE.ePULLING:
                case eREACTION_TYPE.ePUSHING:
                case eREACTION_TYPE.eGUARDBREAK:
					break;
                case eREACTION_TYPE.eSTUNNED:
				case eREACTION_TYPE.eKNOCKDOWN:
				case eREACTION_TYPE.ePANIC:
					m_BuffDatas[i].m_fSpecialTime = 0f;
					break;
				case eREACTION_TYPE.eSTANDUP:
				case eREACTION_TYPE.eSCREW:
				case eREACTION_TYPE.eFROZEN:
					BuffEnd( m_BuffDatas[i] );
					break;
				}
			}
			else
			{
				// The tick timer of every calculation buff is reset to 0 under any condition,
				// before its removal flag is tested.
				if( m_BuffDatas[i].m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_CALCULATION )
				{
					m_BuffDatas[i].m_fTicTime = 0f;
				}
				
				// A buff ends only when the flag matching the condition equals 1; any other value
				// keeps it.
				switch( p_eDeleteCondition )
				{
				case eBuffDeleteCondition.eDEAD:
					if( m_BuffDatas[i].m_iRemoveDead == 1 )
                    {
                        BuffEnd(m_BuffDatas[i]);
                    }
					break;
				
				case eBuffDeleteCondition.eSTAGEOUT:
					if( m_BuffDatas[i].m_iRemoveStageOut == 1 )
                    {
                        BuffEnd(m_BuffDatas[i]);
                    }
					break;
				
				case eBuffDeleteCondition.eHit:
					if( m_BuffDatas[i].m_iRemoveHit == 1 )
                    {
                        BuffEnd(m_BuffDatas[i]);
                    }
					break;
				}
			}
        }

        // Always returns false whatever was ended.
        return false;
    }
	
	public void DelBuff( BuffData p_BuffData )
	{
		// Matches by reference and removes at most one entry, taking it out of the visible lists
		// and returning it to its pool.
		for( int i = m_BuffDatas.Count - 1; i >= 0; --i )
		{
			if( m_BuffDatas[i] == p_BuffData )
			{
				RemoveBuff( i, m_BuffDatas[i], m_BuffDatas[i].m_iType );
				break;
			}
		}	
	}
	
    /// <summary>
    /// 전체 버프를 삭제한다.
    /// </summary>
    public void End()
    {
        // Every entry is ended and pooled before the list is cleared, and the visible lists are
        // cleared with it.
        for (int i = 0; i < m_BuffDatas.Count; i++)
        {
            BuffEnd(m_BuffDatas[i]);
            FreeBuff(m_BuffDatas[i]);							//오브젝트 풀에 반환
        }
        m_BuffDatas.Clear();
        m_VisibleBuffDatas.Clear();
        m_VisibleDeBuffDatas.Clear();
        // Null tells the owner that the buff set changed without naming a specific buff.
        m_CharBase.BuffDataChangeCallBack(null);
    }

    /// <summary>
    /// 버프 데이터가 존재하는지를 체크 한다.
    /// </summary>
    /// <param name="p_CurBuffData"></param>
    /// <returns></returns>
    private BuffData FindSameReActionBuff(BuffData p_CurBuffData)
    {
        // Returns the first match from index 0, which is the newest. A buff already in the list
        // would match itself, because no entry is excluded.
        for (int i = 0; i < m_BuffDatas.Count; i++)
        {
            // 타입이 같고, 그룹이 같고 리엑션 타입이 같으면... 시간 리프레쉬 해줌~
            if (p_CurBuffData.m_iType == m_BuffDatas[i].m_iType &&
                p_CurBuffData.m_iGroup == m_BuffDatas[i].m_iGroup &&
                p_CurBuffData.m_AffectCode == m_BuffDatas[i].m_AffectCode)
            {
                return m_BuffDatas[i];
            }
        }

        return null;
    }
    ///folbidden에 의해 가장 뒤에 들어와야 하는 리엑션을 앞의 리엑션에 의해 씹어버린다.
    /// 갯수 제한이 있는게 아니라 타입차에 의한 개별 캔슬이다. 중복 쌓기라는 말이 어울리지 않음.
	private BuffData_ReAction FindFrontReActionBuff( BuffData p_CurBuffData, BuffData_ReAction.eReActionType p_eReActionType )
	{				
		// Searches from index 0, so the newest qualifying reaction wins. The style test comes
		// first in the && chain, so the cast is only reached for reaction entries.
		for( int i = 0; i < m_BuffDatas.Count; ++i )
		{
			// 타입이 같고, 그룹이 같고 리엑션 타입이 같으면... 시간 리프레쉬 해줌~
			if( p_CurBuffData != m_BuffDatas[i]
				&& m_BuffDatas[i].m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION
				&& ((BuffData_ReAction)m_BuffDatas[i]).m_iReActionType == p_eReActionType
				&& m_BuffDatas[i].m_BuffState != BuffData.eBuffState.eEND 
				&& m_BuffDatas[i].m_BuffState != BuffData.eBuffState.eFAIL )
			{
				return (BuffData_ReAction)m_BuffDatas[i];
			}
		}

		return null;
	}
	
	/// <summary>
	/// 버프 속성으로 버프를 찾음
	/// </summary>
	/// <param name="p_eBuffTrait"></param>
	/// <param name="p_Char"> nullable </param>
	/// <returns></returns>
	public BuffData FindBuff( eBuff_Trait p_eBuffTrait, CharacterBase p_Char = null )
	{
		// Null entries are skipped. Without p_Char, the newest buff with the trait is returned;
		// with p_Char, the newest one from that source.
		for( int i = 0; i < m_BuffDatas.Count; ++i )
        {
			if( m_BuffDatas[i] == null )
			{
				continue;
			}
			
			// 속성이 같으면~
			if( m_BuffDatas[i].m_eTrait == p_eBuffTrait )
			{
				// 같은 속성중 캐릭터까지 검색했을때 대상이 지정됐다면... 캐릭터검색
				if( p_Char == null )
				{
					return m_BuffDatas[i];
				}
				else if( p_Char == m_BuffDatas[i].m_SourceChar )
				{
					return m_BuffDatas[i];
				}
			}
        }

        return null;
    }
	
	/// <summary>
	/// 버프 속성으로 버프리스트 찾음
	/// </summary>
	/// <param name="p_eBuffTrait"></param>
	/// <param name="p_Buffs"></param>
	/// <param name="p_Char"></param>
	public void FindBuffs(eBuff_Trait p_eBuffTrait, out BuffData[] p_Buffs, CharacterBase p_Char = null)
	{
		// A new list is built on each call, so p_Buffs is an empty array, not null, when nothing
		// matches. Order follows m_BuffDatas, newest first.
		List<BuffData> foundBuffs = new List<BuffData>();
		
		for(int i = 0; i < m_BuffDatas.Count;++i)
		{
			if(m_BuffDatas[i] == null)
			{
				continue;
			}
			
			// 속성이 같으
			if(m_BuffDatas[i].m_eTrait == p_eBuffTrait)
			{
				// 같은 속성중 캐릭터까지 검색했을때 대상이 지정됐다면... 캐릭터검색
				if(p_Char == null)
				{
					foundBuffs.Add(m_BuffDatas[i]);
				}
				else if( p_Char == m_BuffDatas[i].m_SourceChar)
				{
					foundBuffs.Add(m_BuffDatas[i]);
				}
			}
		}
		
		p_Buffs = foundBuffs.ToArray();
	}
	
	/// <summary>
	/// 그로기 버프 체크
	/// </summary>
	/// <returns></returns>
	private bool FindGroggy()
	{
		// Matches on affect code; FindSuperArmor below matches on trait instead.
		for( int i = 0; i < m_BuffDatas.Count; ++i )
		{
			if( m_BuffDatas[i] == null )
			{
				continue;
			}
			
			if( m_BuffDatas[i].m_AffectCode == eAffectCode.eGROGGY_N )
			{
				return true;
			}
		}
		
		return false;
	}
	
	// 슈퍼아머 버프 체크
	private bool FindSuperArmor()
	{
		for( int i = 0; i < m_BuffDatas.Count; ++i )
		{
			if( m_BuffDatas[i] == null )
			{
				continue;
			}
			
			if( m_BuffDatas[i].m_eTrait == eBuff_Trait.eSUPERARMOR )
			{
				return true;			
			}
		}	
		
		return false;
	}
	
    /// <summary>
    /// Picks the pool and buff class from the affect code at p_iHitIndex. Stat, damage-over-time,
    /// lock and summon codes become calculation buffs. Movement codes become REACTION reactions and
    /// stun, sleep and panic become CROWDCONTROL reactions. Attack-reaction codes go to
    /// CreateAttackReActionFactory.
    /// </summary>
    public static BuffData CreateBuffFactory( CharacterBase p_SourceChar, BuffController p_Controller, SkillDataInfo.SkillInfo p_kBuffInfo, int p_iHitIndex = 0 )
    {
        BuffData Data = null;
        // A hit index at or past the end of system_Affect_Code leaves Data null, and null is
        // returned.
        if (p_kBuffInfo.system_Affect_Code.Count > p_iHitIndex)
        {
            switch (p_kBuffInfo.system_Affect_Code[p_iHitIndex])
            {                        
                case eAffectCode.ePHYSICAL_ATTACK_UP_RATIO:
                case eAffectCode.ePHYSICAL_ATTACK_UP_ADD:
                case eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO:			
                case eAffectCode.ePHYSICAL_DEFENSE_UP_ADD:
                case eAffectCode.eCRITICAL_RATE_RATIO:			
                case eAffectCode.eCRITICAL_RATE_ADD:
                case eAffectCode.eCRITICAL_POWER_RATIO:			
                case eAffectCode.eCRITICAL_POWER_ADD:
                case eAffectCode.eACCURACY_RATIO:					
                case eAffectCode.eACCURACY_ADD:
                case eAffectCode.eDODGE_RATIO:						
                case eAffectCode.eDODGE_ADD:
                case eAffectCode.eMAX_HP_RATIO:					
                case eAffectCode.eMAX_HP_ADD:
                case eAffectCode.ePHYSICAL_DAMAGE_RATIO:
                case eAffectCode.ePHYSICAL_DAMAGE_ADD:
                case eAffectCode.eDEBUFF_RESIST_RATIO:				
                case eAffectCode.eDEBUFF_RESIST_ADD:
                case eAffectCode.eROOTED_N:
                case eAffectCode.eDOT_DAMAGE_N:
                case eAffectCode.eTELEPORT_N:						
                case eAffectCode.eSPECIAL_GUAGE_RATIO:			
                case eAffectCode.eSPECIAL_GUAGE_ADD:
                case eAffectCode.eSPECIAL_GUAGE_RECHARGE_RATIO:	
                case eAffectCode.eSPECIAL_GUAGE_RECHARGE_ADD:	
                case eAffectCode.eATTACK_SPEED_UP_RATIO:			
                case eAffectCode.eATTACK_SPEED_DOWN_RATIO:		
                case eAffectCode.eMOVE_SPEED_UP_RATIO:				
                case eAffectCode.eMOVE_SPEED_DOWN_RATIO:
                case eAffectCode.eHP_RECOVERY_RATIO:				
                case eAffectCode.eHP_RECOVERY_ADD:				
                case eAffectCode.eREDUCTION_DAMAGE_RATIO:			
                case eAffectCode.eDOT_DAMAGE_RATIO:				
                case eAffectCode.eGROGGY_N:
                case eAffectCode.ePHYSICAL_ATTACK_DOWN_RATIO:
                case eAffectCode.ePHYSICAL_DEFENSE_DOWN_RATIO:
                case eAffectCode.eSUMMON_NPC_N:
                    {
                        // Drawn from the target controller's pool, so the target's FreeBuff later
                        // returns it to the same pool.
                        Data = p_Controller.m_pBuffPoolCalculation.ObjectNew();
                        ( (BuffData_Calculation)Data ).SettingBuff(p_SourceChar, p_Controller, p_kBuffInfo, p_iHitIndex);
                    }
                    break;
                #region 캐릭터 캐릭터 잠굼 ENUM으로 사용 Desire하는경우 무양 구분
                case eAffectCode.eTAUNT_N:
                case eAffectCode.eSILENCE_N:
                    {
                        Data = p_Controller.m_pBuffPoolCalculation.ObjectNew();
                        ((BuffData_Calculation)Data).SettingBuff(p_SourceChar, p_Controller, p_kBuffInfo, p_iHitIndex);
                    }
                    break;
                #endregion
                case eAffectCode.eAIRBORNE_N:
                case eAffectCode.eDOWN_N:				
                case eAffectCode.eKNOCK_BACK_N:
                case eAffectCode.eFROZEN_N:
                case eAffectCode.eKNOCKBACK_INT_2:
                    {
                        Data = p_Controller.m_pBuffPoolReAction.ObjectNew();
                        ( (BuffData_ReAction)Data ).SettingBuff(p_SourceChar, p_Controller, p_kBuffInfo, p_iHitIndex, BuffData_ReAction.eReActionType.REACTION);			
                    }
                    break;
                case eAffectCode.eSTUNNED_N:
                case eAffectCode.eSLEEP_N:	
                case eAffectCode.ePANIC_N:
                    {
                        Data = p_Controller.m_pBuffPoolReAction.ObjectNew();
                        ( (BuffData_ReAction)Data ).SettingBuff(p_SourceChar, p_Controller, p_kBuffInfo, p_iHitIndex, BuffData_ReAction.eReActionType.CROWDCONTROL);			
                    }
                    break;                
                case eAffectCode.ePULLING_N:
                case eAffectCode.eRESURRECTION_N:	
                case eAffectCode.ePUSHING:
                case eAffectCode.eSCREW:				
                case eAffectCode.eSTANDUP:
                case eAffectCode.eGUARDBREAK:
                    {
                        // Returns directly, so these codes skip the one-shot marking below.
                        return CreateAttackReActionFactory( p_SourceChar, p_Controller, p_kBuffInfo.system_Affect_Code[p_iHitIndex] );
                    }
                #region HP 흡수
                case eAffectCode.eHP_DRAIN_RATIO:
                    {
                        // HP drain is drawn from and set up on the source character's controller,
                        // so the buff belongs to the attacker rather than to p_Controller.
                        Data = p_SourceChar.m_BuffController.m_pBuffPoolCalculation.ObjectNew();
                        ( (BuffData_Calculation)Data ).SettingBuff(p_SourceChar, p_SourceChar.m_BuffController, p_kBuffInfo, p_iHitIndex);
                    }
                    break;
                #endregion
            }
		}
		
        // 버프가 버프일때는 적용 끝나는 시간이 없으므로 패시브를 추가하지 않아도 적용 되가 풀림
        if (null != Data)
        {
            // Active-skill buffs with zero lifetime on these codes are marked one-shot. UpdateBuff
            // never counts them down, and PopBuffDataValue skips the GUI callback for them.
            if (Data.m_eSkillType == eSkillActiveType.eACTIVE && Data.m_fLifeTime == 0.0f)
            {
                switch (Data.m_AffectCode)
                {
                    case eAffectCode.ePHYSICAL_ATTACK_UP_RATIO:
                    case eAffectCode.ePHYSICAL_ATTACK_UP_ADD:
                    case eAffectCode.ePHYSICAL_DAMAGE_RATIO:
                    case eAffectCode.ePHYSICAL_DAMAGE_ADD:
                    case eAffectCode.eSUMMON_NPC_N:
                        Data.m_bOnce = true;
                        break;
                }
            }
        }
        // Codes the switch does not list return null without touching any pool.
        return Data;
    }

    /// <summary>
    /// 리엑션형 버프는 이 곳에서 진입
    /// </summary>
    /// <param name="p_SourceChar"></param>
    /// <param name="p_Controller"></param>
    /// <param name="p_AffectCode"></param>
    /// <returns></returns>
    static SkillDataInfo.SkillInfo pNewSkill;
    /// <summary>
    /// Builds a reaction from a fixed template instead of skill data. The single static pNewSkill
    /// is cleared, refilled and passed to SettingBuff on every call, so all controllers share one
    /// template object. Codes without a case return null.
    /// </summary>
    public static BuffData CreateAttackReActionFactory( CharacterBase p_SourceChar, BuffController p_Controller, eAffectCode p_AffectCode, int p_AffectValue = 0)
    {
        BuffData Data = null;
        // The template and its lists are created on first use; later calls clear the lists, so
        // each call leaves exactly one code and one value in them.
        if (pNewSkill == null)
        {
            pNewSkill = new  SkillDataInfo.SkillInfo();
            pNewSkill.buff_Time = new float[2];
            pNewSkill.system_Affect_Code = new List<eAffectCode>();
            pNewSkill.system_Affect_Value = new List<int>();
        }
        else
        {
            pNewSkill.system_Affect_Code.Clear();
            pNewSkill.system_Affect_Value.Clear();
        }
        // Removal flags and trait are reset on every call, so only the damage case below leaves
        // the removal flags at 1.
        pNewSkill.buff_Dead = 0;
        pNewSkill.buff_Stage_Out = 0;
        pNewSkill.buff_Hit_Cancel = 0;
        pNewSkill.buff_trait = default(eBuff_Trait);
        switch ( p_AffectCode )
        {
            case eAffectCode.eAIRBORNE_N:
                pNewSkill.buff_Type = eBuffType.eNONE;
                pNewSkill.buff_Time[0] = 0;
                pNewSkill.buff_Time[1] = 0;
                pNewSkill.buff_Lv = 1;                                  
                pNewSkill.buff_trait = eBuff_Trait.eAIRBORNE;                                
                pNewSkill.system_Affect_Code.Add( eAffectCode.eAIRBORNE_N );
                pNewSkill.system_Affect_Value.Add( p_AffectValue );
					
                Data = p_Controller.m_pBuffPoolReAction.ObjectNew();
                ( (BuffData_ReAction)Data ).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                break;
            //넉백 무시...
            case eAffectCode.eKNOCK_BACK_N:
                pNewSkill.buff_Type = eBuffType.eNONE;
                pNewSkill.buff_Time[0] = 1.0f;
                pNewSkill.buff_Time[1] = 0;
                pNewSkill.buff_Lv = 1;                                  
                pNewSkill.buff_trait = eBuff_Trait.eKNOCKBACK;                                
                pNewSkill.system_Affect_Code.Add( eAffectCode.eKNOCKBACK_INT_2 );
                pNewSkill.system_Affect_Value.Add( p_AffectValue );
						
                Data = p_Controller.m_pBuffPoolReAction.ObjectNew();
                ( (BuffData_ReAction)Data ).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                break;
            //근거리 용 넉백 무시...
            case eAffectCode.eKNOCKBACK_INT_2:
                pNewSkill.buff_Type = eBuffType.eNONE;
                pNewSkill.buff_Time[0] = 1.0f;
                pNewSkill.buff_Time[1] = 0;
                pNewSkill.buff_Lv = 1;                                  
                pNewSkill.buff_trait = eBuff_Trait.eKNOCKBACK;                                
                pNewSkill.system_Affect_Code.Add( eAffectCode.eKNOCKBACK_INT_2 );
                pNewSkill.system_Affect_Value.Add( p_AffectValue );
						
                Data = p_Controller.m_pBuffPoolReAction.ObjectNew();
                ( (BuffData_ReAction)Data ).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                break;
            case eAffectCode.ePULLING_N:
                pNewSkill.buff_Type = eBuffType.eNONE;
                pNewSkill.buff_Time[0] = 0;
                pNewSkill.buff_Time[1] = 0;
                pNewSkill.buff_Lv = 1;                                  
                pNewSkill.buff_trait = eBuff_Trait.ePULLING;                                
                pNewSkill.system_Affect_Code.Add( eAffectCode.ePULLING_N );
                pNewSkill.system_Affect_Value.Add( p_AffectValue );
						
                Data = p_Controller.m_pBuffPoolReAction.ObjectNew();
                ( (BuffData_ReAction)Data ).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                break;
            case eAffectCode.ePUSHING:
                pNewSkill.buff_Type = eBuffType.eNONE;
                pNewSkill.buff_Time[0] = 0;
                pNewSkill.buff_Time[1] = 0;
                pNewSkill.buff_Lv = 1;                                  
                pNewSkill.buff_trait = eBuff_Trait.ePUSHING;                                
                pNewSkill.system_Affect_Code.Add( eAffectCode.ePUSHING );
                pNewSkill.system_Affect_Value.Add( p_AffectValue );
						
                Data = p_Controller.m_pBuffPoolReAction.ObjectNew();
                ( (BuffData_ReAction)Data ).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                break;
            case eAffectCode.eSCREW:
                pNewSkill.buff_Type = eBuffType.eNONE;
                pNewSkill.buff_Time[0] = 0;
                pNewSkill.buff_Time[1] = 0;
                pNewSkill.buff_Lv = 1;                                  
                pNewSkill.buff_trait = eBuff_Trait.eSCREW;                                
                pNewSkill.system_Affect_Code.Add( eAffectCode.eSCREW );
                pNewSkill.system_Affect_Value.Add( p_AffectValue );
						
                Data = p_Controller.m_pBuffPoolReAction.ObjectNew();
                ( (BuffData_ReAction)Data ).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                break;
            case eAffectCode.eFROZEN_N:
                pNewSkill.buff_Type = eBuffType.eNONE;
                pNewSkill.buff_Time[0] = 0;
                pNewSkill.buff_Time[1] = 0;
                pNewSkill.buff_Lv = 1;                                  
                pNewSkill.buff_trait = eBuff_Trait.eFROZEN;                                
                pNewSkill.system_Affect_Code.Add( eAffectCode.eFROZEN_N );
                pNewSkill.system_Affect_Value.Add( p_AffectValue );
						
                Data = p_Controller.m_pBuffPoolReAction.ObjectNew();
                ( (BuffData_ReAction)Data ).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                break;
            
            // Physical damage codes become an eATTACKED CROWDCONTROL reaction with value 0. It is
            // removed on death, stage exit and hit, which is what the AddBuff path that replays an
            // existing eATTACKED entry works on.
            case eAffectCode.ePHYSICAL_DAMAGE_RATIO:
            case eAffectCode.ePHYSICAL_DAMAGE_ADD:
                pNewSkill.buff_Type = eBuffType.eNONE;
                pNewSkill.buff_Time[0] = 0;
                pNewSkill.buff_Time[1] = 0;
                pNewSkill.buff_Lv = 1;        
				pNewSkill.buff_Dead = 1;	
				pNewSkill.buff_Stage_Out = 1;
				pNewSkill.buff_Hit_Cancel = 1;
                pNewSkill.buff_trait = eBuff_Trait.eATTACKED;
                pNewSkill.system_Affect_Code.Add(eAffectCode.eATTACKED);
                pNewSkill.system_Affect_Value.Add( 0 );
						
                Data = p_Controller.m_pBuffPoolReAction.ObjectNew();
                ( (BuffData_ReAction)Data ).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.CROWDCONTROL);
                break;
            // Standup sets no trait, so it keeps the default eBuff_Trait from the reset above.
            case eAffectCode.eSTANDUP:
                pNewSkill.buff_Type = eBuffType.eNONE;
				pNewSkill.buff_Time[0] = 0;
				pNewSkill.buff_Time[1] = 0;
				pNewSkill.buff_Lv = 1;        
				pNewSkill.system_Affect_Code.Add( eAffectCode.eSTANDUP );
				pNewSkill.system_Affect_Value.Add( p_AffectValue );
						
				Data = p_Controller.m_pBuffPoolReAction.ObjectNew();
				( (BuffData_ReAction)Data ).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);		
			    break;
             case eAffectCode.eGUARDBREAK:
                pNewSkill.buff_Type = eBuffType.eNONE;
				pNewSkill.buff_Time[0] = 0;
				pNewSkill.buff_Time[1] = 0;
				pNewSkill.buff_Lv = 1;        
				pNewSkill.buff_trait = eBuff_Trait.eGUARDBREAK;                                
				pNewSkill.system_Affect_Code.Add( eAffectCode.eGUARDBREAK );
				pNewSkill.system_Affect_Value.Add( p_AffectValue );
						
				Data = p_Controller.m_pBuffPoolReAction.ObjectNew();
				( (BuffData_ReAction)Data ).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);			
			    break; 

            // Resurrection is built with affect code eDEAD_1 rather than its own code.
            case eAffectCode.eRESURRECTION_N:
                pNewSkill.buff_Type = eBuffType.eNONE;
				pNewSkill.buff_Time[0] = 0;
				pNewSkill.buff_Time[1] = 0;
				pNewSkill.buff_Lv = 1;        
				pNewSkill.system_Affect_Code.Add( eAffectCode.eDEAD_1 );
				pNewSkill.system_Affect_Value.Add( p_AffectValue );
						
				Data = p_Controller.m_pBuffPoolReAction.ObjectNew();
				( (BuffData_ReAction)Data ).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
				break;	

            // Unlisted codes return null before any pooled object is taken.
            default:
                break;
		}
		
		return Data;		
    }
	
	/// <summary>
	/// 원샷 버프
	/// </summary>
	/// <param name="p_SourceChar"></param>
	/// <param name="p_Controller"></param>
	/// <param name="p_AffectCode"></param>
	/// <returns></returns>
	public static BuffData CreateOnceBuffFactory( CharacterBase p_SourceChar, BuffController p_Controller, eAffectCode p_AffectCode, int p_AffectValue )
	{
		BuffData Data = null;
        // The object is drawn before the template is prepared. Any affect code is accepted and
        // always becomes a calculation buff.
        Data = p_Controller.m_pBuffPoolCalculation.ObjectNew();
		
		if( pNewSkill == null )
		{
			pNewSkill = new  SkillDataInfo.SkillInfo();
			pNewSkill.buff_Time = new float[2];
			pNewSkill.system_Affect_Code = new List<eAffectCode>();
            pNewSkill.system_Affect_Value = new List<int>();
		}
		else
		{
			pNewSkill.system_Affect_Code.Clear();		
            pNewSkill.system_Affect_Value.Clear();
		}	
		
		pNewSkill.buff_Type = eBuffType.eNONE;
		pNewSkill.buff_Time[0] = 0;
		pNewSkill.buff_Time[1] = 0;
		pNewSkill.buff_Lv = 1;		
		pNewSkill.buff_Dead = 0;
		pNewSkill.buff_Stage_Out = 0;
		pNewSkill.buff_Hit_Cancel = 0;
		pNewSkill.buff_trait = default(eBuff_Trait);
		pNewSkill.system_Affect_Code.Add( p_AffectCode );
		pNewSkill.system_Affect_Value.Add( p_AffectValue );
        ( (BuffData_Calculation)Data ).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0);
		
		// Marked one-shot after SettingBuff, so UpdateBuff does not count it down whatever
		// lifetime SettingBuff gave it.
		Data.m_bOnce = true;
		return Data;
	}
	
    /// <summary>
    /// 버프 수치 추가
    /// </summary>
    /// <param name="p_Affect"></param>
    public void PushBuffDataValue(BuffData p_Affect)
    {
        // Adds this buff's value to the total for its code; PopBuffDataValue subtracts the same
        // value, so each push must be matched by one pop.
        m_BuffAffectData[(int)p_Affect.m_AffectCode] += p_Affect.m_AffectValue;             
      
        // Only lock levels of 2 or more count. A buff with level 1 in a slot neither raises nor
        // lowers that slot's counter.
        if ( p_Affect.m_iCharDisable[(int)eBuffCharDisable.eATTACK] >= 2  )
		{
			SetCharDisable( eBuffCharDisable.eATTACK, true );
		}

        if ( p_Affect.m_iCharDisable[(int)eBuffCharDisable.eMOVE] >= 2  )
		{
			SetCharDisable( eBuffCharDisable.eMOVE, true );
		}

        if (p_Affect.m_iCharDisable[(int)eBuffCharDisable.eITEM] >= 2  )
		{
			SetCharDisable( eBuffCharDisable.eITEM, true );
		}

        if ( p_Affect.m_iCharDisable[(int)eBuffCharDisable.eSKILL] >= 2  )
		{
			SetCharDisable( eBuffCharDisable.eSKILL, true );
		}

		// Runs before the effect steps, so the GUI is notified even when a missing source or skill
		// stops the effects.
		m_CharBase.BuffDataChangeCallBack(p_Affect);		// GUI에 호출함
    
		if(p_Affect.m_SourceChar == null)
		{
			return;
		}
		
		// A source whose m_currSkillIndex is 0 gets no effects.
		if(p_Affect.m_SourceChar.m_currSkillIndex == 0)
		{
			return;
		}
        ///Visual Effect를 위해 만들어진 buff_EffectVisible이나 visual_Effect_ValueList가 별개로 정의 될 수 있으나. buff는 선구현되있으며 수는 한정되있어 부적합한 수치임.
		if(p_Affect.m_BuffState == BuffData.eBuffState.eSTART)
		{
			// The buff's skill code is used directly as the index into the source's m_AttackInfos.
			int skillIndex = p_Affect.m_iSkillCode;

            if (skillIndex != 0)
			{
				// Buff effects play only when the buff lists at least one effect index, but what
				// plays comes from the skill's effBuffInfo list.
				if( p_Affect.m_iBuffEffectIndex.Count > 0 )
				{
					for(int i =0; i< p_Affect.m_SourceChar.m_AttackInfos[skillIndex].skillinfo.effBuffInfo.Count; i++)
					{
						// 피버 상태의 경우 반복해서 출력해줌
						if(p_Affect.m_iType == eBuffType.eACTIVE)
						{
							// The effect runs for the longer of lifetime and special time. For
							// example, a lifetime of 0 and a special time of 3 gives 3 seconds.
							// Active buffs pass true as the last argument and others pass false.
							m_CharBase.m_EffectSkillManager.FX_BUFF( m_CharBase, p_Affect.m_SourceChar.m_AttackInfos[skillIndex].skillinfo.effBuffInfo[i], 
                                Mathf.Max( p_Affect.m_fLifeTime, p_Affect.m_fSpecialTime ), 
                                true, true);
						}
						else
						{
							m_CharBase.m_EffectSkillManager.FX_BUFF( m_CharBase, p_Affect.m_SourceChar.m_AttackInfos[skillIndex].skillinfo.effBuffInfo[i], 
                                Mathf.Max( p_Affect.m_fLifeTime, p_Affect.m_fSpecialTime ), 
                                true, false);
						}
					}
				}
				
				// 대상에게 일어나는 효과를 출력해줌
				for(int i = 0; i < p_Affect.m_iBuffHitEffectIndex.Count; i++)
				{
					// Hit effects with index 0 or below are skipped; the rest play with a duration
					// of -1.
					if(	p_Affect.m_iBuffHitEffectIndex[i] > 0)
					{
                        m_CharBase.m_EffectSkillManager.FX_BUFF(m_CharBase, p_Affect.m_iBuffHitEffectIndex[i], -1.0f, true);
                    }
				}
			}
		}
    }

	/// <summary>
	/// For a frozen reaction, moves the remaining lifetime into m_fSpecialTime and zeroes the
	/// lifetime. UpdateBuff only counts down lifetimes above 0, so the countdown stops while the
	/// special time remains. Non-looping effects of the source skill then have their play time
	/// reset.
	/// </summary>
	public void ReSetBuffDataValue(BuffData p_Affect)
	{
		if(p_Affect.m_AffectCode == eAffectCode.eFROZEN_N)
        {
			p_Affect.m_fSpecialTime = p_Affect.m_fLifeTime;
			p_Affect.m_fLifeTime = 0f;
			
			int skillIndex = p_Affect.m_iSkillCode;

			if(skillIndex != 0)
			{
				for(int buffInfoIndex = 0; buffInfoIndex < p_Affect.m_SourceChar.m_AttackInfos[skillIndex].skillinfo.effBuffInfo.Count; buffInfoIndex++)
				{
					for(int effObjIndex = 0; effObjIndex < p_Affect.m_SourceChar.m_AttackInfos[skillIndex].skillinfo.effBuffInfo[buffInfoIndex].m_EffObjList.Count; effObjIndex++)
					{
						// 루핑 이펙트가 아닌 것들만 지울 수 있음 아하
						if(!p_Affect.m_SourceChar.m_AttackInfos[skillIndex].skillinfo.effBuffInfo[buffInfoIndex].m_EffObjList[effObjIndex].m_bLooping)
						{
							// 기본 타입에 의한 삭제~
							p_Affect.m_SourceChar.m_AttackInfos[skillIndex].skillinfo.effBuffInfo[buffInfoIndex].m_EffObjList[effObjIndex].m_fPlayTime = 0.0f;
							
							// Effect objects without a prefab have their play time zeroed but get
							// no material update.
							if(p_Affect.m_SourceChar.m_AttackInfos[skillIndex].skillinfo.effBuffInfo[buffInfoIndex].m_EffObjList[effObjIndex].m_EffPrefab == null)
							{
								continue;
							}

							// 머티리얼 체인지 이펙트일 경우의 기본~ 흙~
							if(p_Affect.m_SourceChar.m_AttackInfos[skillIndex].skillinfo.effBuffInfo[buffInfoIndex].m_EffObjList[effObjIndex].m_EffPrefab.CompareTag("BuffMat") == true )
							{
								// Prefabs tagged BuffMat have their material updated on the
								// prefab's parent transform, using that effect object's own
								// lifetime.
								p_Affect.m_SourceChar.m_AttackInfos[skillIndex].skillinfo.effBuffInfo[buffInfoIndex].m_EffObjList[effObjIndex].m_EffPrefab.GetComponent<AddMaterialOnHit>().UpdateMaterial(p_Affect.m_SourceChar.m_AttackInfos[skillIndex].skillinfo.effBuffInfo[buffInfoIndex].m_EffObjList[effObjIndex].m_EffPrefab.transform.parent, p_Affect.m_SourceChar.m_AttackInfos[skillIndex].skillinfo.effBuffInfo[buffInfoIndex].m_EffObjList[effObjIndex].m_fLifeTime);
							}		
						}
					}
				}			
			}
		}
	}

    /// <summary>
    /// 버프 수치 제거
    /// </summary>	
	/// <param name="p_Affect"></param>
    public void PopBuffDataValue(BuffData p_Affect)
    {
        // Removes exactly what PushBuffDataValue added for this buff, so popping a buff that was
        // never pushed leaves the total off by its value.
        m_BuffAffectData[(int)p_Affect.m_AffectCode] -= p_Affect.m_AffectValue;              

        // Mirrors the push: each slot where this buff has level 2 or more lowers the matching
        // counter by one.
        if (p_Affect.m_iCharDisable[(int)eBuffCharDisable.eATTACK] >= 2)
		{
			SetCharDisable( eBuffCharDisable.eATTACK, false );
		}

        if (p_Affect.m_iCharDisable[(int)eBuffCharDisable.eMOVE] >= 2 )
		{
			SetCharDisable( eBuffCharDisable.eMOVE, false );
		}

        if (p_Affect.m_iCharDisable[(int)eBuffCharDisable.eITEM] >= 2 )
		{
			SetCharDisable( eBuffCharDisable.eITEM, false );
		}

        if (p_Affect.m_iCharDisable[(int)eBuffCharDisable.eSKILL] >= 2 )
		{
			SetCharDisable( eBuffCharDisable.eSKILL, false );
		}
		
		// 버프가 지워지는 경우 버프는 U-acion를 실행 시키지 않는다 (Pop / Push의 메모리 관리로 변경됫음.)
		if( !p_Affect.m_bOnce )
		{
			m_CharBase.BuffDataChangeCallBack(p_Affect);		// GUI에 호출함
		}
		
		// 이펙트 끄기~
		for(int i = 0; i < p_Affect.m_iBuffEffectIndex.Count; i++)
		{
			// Stops every buff effect whose index is above 0, including those for one-shot buffs.
			if(p_Affect.m_iBuffEffectIndex[i] > 0)
			{
                m_CharBase.m_EffectSkillManager.StopPlayingEffect(p_Affect.m_iBuffEffectIndex[i]);
            }
		}
    }

    /// <summary>
    /// 해당 버프 정보 가저오기
    /// </summary>
    /// <param name="p_kCode"></param>
    /// <returns></returns>
    public int GetBuffDataValue(eAffectCode p_kCode)
    {
        // The long total is cast to int, so totals outside the int range keep only their low 32
        // bits.
        return (int)m_BuffAffectData[(int)p_kCode];
    }

    /// <summary>
    /// 캐릭터 캐릭터 잠굼
    /// </summary>
    /// <param name="p_eDisableCode"></param>
    /// <param name="p_bPlus"></param>
	public void SetCharDisable( eBuffCharDisable p_eDisableCode, bool p_bPlus )
	{
		// Adds or removes one lock per call. For example, two buffs that each lock movement raise
		// the counter to 2; popping one leaves 1, so movement stays locked by the other.
		m_CharDisable[(int)p_eDisableCode] = ( p_bPlus == true ) ? ++m_CharDisable[(int)p_eDisableCode] : --m_CharDisable[(int)p_eDisableCode];
	}
	
    /// <summary>
    /// 캐릭터 캐릭터 잠굼 정보 가저오기
    /// </summary>
    /// <param name="p_eDisableCode"></param>
    /// <returns></returns>
	public int GetCharDisable( eBuffCharDisable p_eDisableCode )
	{
		// Returns the number of pushed buffs currently holding this lock; 0 means none.
		return m_CharDisable[(int)p_eDisableCode];
	}

    /// <summary>
    /// 리엑션형 버프 실행
    /// </summary>
    /// <param name="p_CurBuff"></param>
    public void ReActionPlay(BuffData p_CurBuff)
    {
        // Only forwards the reaction to the owner's change callback.
        m_CharBase.BuffDataChangeCallBack(p_CurBuff);
    }

    /// <summary>
    /// 가장 상위 리엑션 상태 리엑션 버프 상태 구함
    /// </summary>
    /// <returns></returns>
    public BuffData_ReAction FindFrontReActionBuff()
	{
		// 상위의 리엑션 버프는
		// --> 리엑션 > 크라우드 컨드롤 순
		BuffData_ReAction Data = null;
		
		// Passing null excludes no entry, so the newest active REACTION wins over any crowd
		// control.
		Data = FindFrontReActionBuff( null, BuffData_ReAction.eReActionType.REACTION );		// 가장 우선 순위가 높음~	
		
		if( Data == null )
		{
			// Crowd control is searched from the end, so the oldest active entry is chosen, unlike
			// the REACTION search.
			for( int i = m_BuffDatas.Count - 1; i >= 0; --i )
			{
				if( m_BuffDatas[i].m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION
				&& ( (BuffData_ReAction)m_BuffDatas[i] ).m_iReActionType == BuffData_ReAction.eReActionType.CROWDCONTROL
				&& m_BuffDatas[i].m_BuffState != BuffData.eBuffState.eEND
				&& m_BuffDatas[i].m_BuffState != BuffData.eBuffState.eFAIL )
				{
					Data = (BuffData_ReAction)m_BuffDatas[i];
					break;
				}
			}
		}
		
		return Data;
    }
	
	/// <summary>
	/// 새로 재생할 이펙트 있는지 체크
	/// </summary>
	/// <returns></returns>
	public BuffData FindNewEffectBuff()
	{
		// Searches from the end, returning the oldest active buff with an effect trait.
		for( int i = m_BuffDatas.Count - 1; i >=0; --i )
		{
			if( IsBuffEffect( m_BuffDatas[i] ) == true 
			&& m_BuffDatas[i].m_BuffState != BuffData.eBuffState.eEND 
			&& m_BuffDatas[i].m_BuffState != BuffData.eBuffState.eFAIL )
			{			
				return m_BuffDatas[i];
			}
		}
		
		return null;
	}
	
    /// <summary>
    /// 현재 적용 중인 버프 정보 가져 오기
    /// </summary>
    /// <param name="p_iIndex"></param>
    /// <returns></returns>
    public BuffData GetBuffDataAt(int p_iIndex)
    {
        // Only the upper bound is checked; a negative index reaches the List indexer, which throws
        // ArgumentOutOfRangeException.
        if (p_iIndex >= m_BuffDatas.Count)
        {
            return null;
        }

        return m_BuffDatas[p_iIndex];
    }

	/// <summary>
	/// 이펙트 버프인지
	/// </summary>
	/// <param name="p_BuffData"></param>
	/// <returns></returns>
	public bool IsBuffEffect( BuffData p_BuffData )
	{
		// Only poison, frozen and enraged count as effect buffs for FindNewEffectBuff.
		switch( p_BuffData.m_eTrait )
		{
		case eBuff_Trait.ePOISION:
		case eBuff_Trait.eFROZEN:
		case eBuff_Trait.eENRAGED:
			return true;
		}
		
		return false;
	}
	
    #region 오브젝트 풀
    private void FreeBuff(BuffData p_Buff)
    {
        // The style picks the pool. An entry of any other style is not returned to a pool.
        if (p_Buff.m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_CALCULATION)
            m_pBuffPoolCalculation.ObjectDelete((BuffData_Calculation)p_Buff);
        else if (p_Buff.m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION)
            m_pBuffPoolReAction.ObjectDelete((BuffData_ReAction)p_Buff);
    }
    #endregion

    //버프 종료시 실행 되는 함수
    public void BuffEnd(BuffData p_Buff)
    {
        // Only calls End. The entry stays in m_BuffDatas until RemoveBuff or UpdateBuff takes it
        // out.
        if (p_Buff != null)
            p_Buff.End();
    }

    public void AllBuffEnd()
    {
        // Ends debuffs only and leaves them listed for UpdateBuff to remove.
        for (int i = 0; i < m_BuffDatas.Count; i++)
        {
            if (m_BuffDatas[i].m_iType == eBuffType.eDEBUFF)
            {
                m_BuffDatas[i].End();
            }
        }
    }

    /// <summary>
    /// Every type other than eDEBUFF is searched in the visible-buff list. The entry is then ended,
    /// pooled and removed at p_iIndex, so the index must still point at p_Data when this is called.
    /// </summary>
    private void RemoveBuff(int p_iIndex, BuffData p_Data, eBuffType p_DataBuffType)
    {
        // 속성 버프인감 체크~
        if (p_DataBuffType == eBuffType.eDEBUFF)
        {
            for (int i = 0; i < m_VisibleDeBuffDatas.Count; i++)
            {
                if (p_Data == m_VisibleDeBuffDatas[i])
                {
                    m_VisibleDeBuffDatas.RemoveAt(i);					
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < m_VisibleBuffDatas.Count; i++)
            {
                if (p_Data == m_VisibleBuffDatas[i])
                {
                    m_VisibleBuffDatas.RemoveAt(i);					
                    break;
                }
            }
        }

        // Ending and pooling come before RemoveAt, while p_Data is still at p_iIndex.
        BuffEnd(p_Data);
        FreeBuff(p_Data);
        m_BuffDatas.RemoveAt(p_iIndex);
    } // 버프 제거


    /// <summary>
    /// Does not touch the visible lists, unlike RemoveBuff.
    /// </summary>
    private void RemoveDeBuff(int p_iIndex, BuffData p_Data)
    {
        BuffEnd(p_Data);
        FreeBuff(p_Data);
        m_BuffDatas.RemoveAt(p_iIndex);
    } // 버프 제거	


    /// <summary>
    /// 버프 정보 추가
    /// </summary>
    /// <param name="p_iIndex"></param>
    /// <param name="p_Data"></param>
    private void AddBuff(int p_iIndex, BuffData p_Data)
	{
        // Stamps the insertion order before insertion; p_iIndex is always 0 from the public
        // AddBuff.
        p_Data.m_uiBuffIndex = m_uiBuffIndexer++;
		m_BuffDatas.Insert(p_iIndex, p_Data);		
		
		// Only timed, non-reaction, non-stance buffs that have an atlas are shown. Zero-lifetime
		// buffs are inserted but never appear in a visible list.
		if( p_Data.m_strAtlas != null && p_Data.m_fLifeTime > 0.0f && p_Data.m_eBuffStyle != BuffData.BUFF_STYLE.BUFF_STYLE_REACTION && p_Data.m_eTrait != eBuff_Trait.eSTANCE)
		{
			switch(p_Data.m_iType)
			{
			case eBuffType.eBUFF:
                // The flag is set on the buff object, not on the controller's own m_AddBuffFlag.
                p_Data.m_AddBuffFlag = true;
				m_VisibleBuffDatas.Add( p_Data );
				
				// 최대 인원 초과~
				if( m_VisibleBuffDatas.Count >= m_iMaxVisibleBuff )
				{
					// Example: with seven visible buffs, adding one makes eight. The scan then
					// removes the oldest other visible buff and stops at seven. Moving downward
					// keeps the lower indices valid after each RemoveAt.
					for( int i = m_BuffDatas.Count - 1; i >= 0 && m_VisibleBuffDatas.Count >= m_iMaxVisibleBuff; --i )
					{
						if( m_BuffDatas[i].m_iType == eBuffType.eBUFF && m_BuffDatas[i] != p_Data && m_VisibleBuffDatas.Contains( m_BuffDatas[i] ) )
						{
							// Scans from the oldest entry and evicts visible buffs other than the
							// new one until the count is back under the limit.
							m_BuffDatas[i].End();
							RemoveBuff(i, m_BuffDatas[i], m_BuffDatas[i].m_iType);							
						}
					}
				}
				break;
			case eBuffType.eDEBUFF:
				m_VisibleDeBuffDatas.Add( p_Data );
					
				// 최대 인원 초과~
				if( m_VisibleDeBuffDatas.Count >= m_iMaxVisibleBuff )
				{
					// Debuffs are capped the same way, counting and evicting only eDEBUFF entries.
					for( int i = m_BuffDatas.Count - 1; i >= 0 && m_VisibleDeBuffDatas.Count >= m_iMaxVisibleBuff; --i )
					{
						if( m_BuffDatas[i].m_iType == eBuffType.eDEBUFF && m_BuffDatas[i] != p_Data && m_VisibleDeBuffDatas.Contains( m_BuffDatas[i] ) )
						{
							m_BuffDatas[i].End();
							RemoveBuff(i, m_BuffDatas[i], m_BuffDatas[i].m_iType);						
						}
					}
				}
				break;
			}
		}				
	}

	/// <summary>
    /// 버프 데이터 갱신
    /// </summary>
    public void UpdateBuff()
    {
        // Runs once per frame. Going backward lets RemoveBuff delete the current index without
        // skipping entries, and it visits the oldest entries first.
        for (int i = m_BuffDatas.Count - 1; i >= 0; --i)
        {
            //해당 버프가 종료라면
            if (m_BuffDatas[i].m_BuffState == BuffData.eBuffState.eFAIL ||
			    m_BuffDatas[i].m_BuffState == BuffData.eBuffState.eEND)
            {
                //해당 부프 정보 제거
                RemoveBuff(i, m_BuffDatas[i], m_BuffDatas[i].m_iType);
            }
            else
            {
                //버프 셋팅
                m_BuffDatas[i].Update(Time.deltaTime);

                //버프 활성중이라면
                if (m_BuffDatas[i].m_bOnce == false && m_BuffDatas[i].m_fLifeTime > 0)
                {
                    // 리엑션 버프 와 패시브 버프는 적용 시간을 버프 x Turn 에서 만 뺴서 적용 시간을 없앤다
                    if (m_BuffDatas[i].m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_CALCULATION && m_BuffDatas[i].m_eSkillType == eSkillActiveType.ePASSIVE)
                    {

                    }
                    else
                    {
                        //버프 유지중 시간 체크
                        m_BuffDatas[i].m_fLifeTime -= Time.deltaTime;

                        // Example: a lifetime of 0.01 with a frame delta of 0.016 drops to -0.006,
                        // so the buff is removed in the same frame. A lifetime of exactly 0 is
                        // never counted down, and passive calculation buffs keep their lifetime.
                        if (m_BuffDatas[i].m_fLifeTime < 0.0f)
                        {
                            // 제거 처리
                            RemoveBuff(i, m_BuffDatas[i], m_BuffDatas[i].m_iType);
                            // Skips the empty-list test for this entry after its removal.
                            continue;
                        }
                    }
                }
                // Stops the pass once the list has emptied during it.
                if (m_BuffDatas.Count == 0)
                {
                    break;
                }
            }
        }
    }
}
