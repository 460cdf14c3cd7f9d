/*
 * Shared core of every fighting character. Awake reuses or adds the buff controller, skill sender,
 * effect and damage-effect components, and on an in-game map also the damage numbers and HP bar.
 * Each frame it counts spawn time, lowers every loaded skill's cooldown and updates buffs while
 * alive. Skills are loaded into m_AttackInfos by skill code through GetAttackInfo, which
 * InitAttackInfos fills ahead for the local player and for NPCs. GetHitSkill lowers HP in
 * damageCalculationData; CheckDie turns zero HP into death, a boss cutscene, rewards and, for the
 * local player, the revive popup, and SetCharRevival restores full HP.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObteVex;
using blame_messages;

/// <summary>
/// 플레이어, NPC, 소환수 공통 캐릭터 뼈대. 체력/데미지는 damageCalculationData, 버프는 m_BuffController,
/// 행동은 m_CharAi, 애니메이션은 ksAnimation 이 맡습니다.
/// </summary>
public class CharacterBase : KSMono
{
    #region inner types
    public class ChannelingState
    {
        public bool m_bCancel;
        public float m_fChannelingInterValTime;
        public float m_fChannelingTime;
    }

    public class TauntMove
    {
        public bool m_bTaunt;
        public CharacterBase m_TauntChar;
    }

    public class ScrewMove
    {
        public Vector3 m_CenterPos;
        public Vector3 m_Dir;
        public float m_Speed;
        public float m_fScrewIntervalTime;
        public float m_fScrewTime;
        public float m_fScrewTotlaTime;
        public float m_fShakeRadius;
    }

    public class PushInfo
    {
        public Vector3 m_TargetPos;
    }

    public class HitSkillNetData
    {
        public long m_iDamage;
        public long m_iReactionStatus;
        public StatusEffect m_statusEffect;
        public List<long> m_iApplyBuffListSend = new List<long>();
        public List<BuffData> m_NetBuffData = new List<BuffData>();
    }

    public class SkillNetReturnData
    {
        public CharacterBase m_Target;
        public bool m_Waiting;
        public bool m_bPacketReceive;
        public int m_iSkillCode;
    }

    public class CharacterFSM
    {
        public MOTION_STATE m_CurrentState;
    }
    #endregion

    /// <summary>
    /// The HP bar is added only when a GameObject loads from this resource path.
    /// </summary>
    private const string HP_BAR_PATH = "UI/Prefabs/UI_HP";
    /// <summary>
    /// Seconds put on InGameManager's revive timer when the revive popup opens.
    /// </summary>
    private const float RISEN_WAIT_TIME = 10.0f;

    #region members
    public Transform m_MyObj;
    public AI m_CharAi;
    public eCharacter m_CharacterType;
    /// <summary>
    /// DEATH makes hits, movement and motion changes refuse, and stops buff updates.
    /// </summary>
    public CHAR_STATE m_CharState = CHAR_STATE.ALIVE;
    public MOTION_STATE m_MotionState;
    public SHIELDGUARD_STATE m_GuardState;
    public DamageCalculationData damageCalculationData;
    public BuffController m_BuffController;
    public BuffData_ReAction m_ReactionBuffData;
    public eAffectCode m_ReactionAffectCode;
    /// <summary>
    /// Keyed by skill code and filled on demand by GetAttackInfo; Update lowers the cooldowns of
    /// every entry here.
    /// </summary>
    public Dictionary<int, CAttackInfo> m_AttackInfos = new Dictionary<int, CAttackInfo>();
    public SkillSender m_skSender;
    public EffectSkillManager m_EffectSkillManager;
    public MyCharacterController m_charController;
    public KSAnimation ksAnimation;
    public AniMoveForward m_AniMove;
    public CameraManager m_CameraManager;
    public CharacterDamageEffect m_CharacterDamageEffect;
    public HPbar m_hpBar;
    public DamageUI m_damageUI;
    /// <summary>
    /// Starts as a NullSummonAbilities instance rather than null.
    /// </summary>
    public ISummonAbilities SummonAbilities = new NullSummonAbilities();
    public List<Renderer> m_preFabRenderer = new List<Renderer>();
    public ChannelingState m_ChannelingState = new ChannelingState();
    public TauntMove m_TauntMove = new TauntMove();
    public ScrewMove m_ScrewMove = new ScrewMove();
    public PushInfo m_pushInfo = new PushInfo();
    public HitSkillNetData m_HitSkillNetData = new HitSkillNetData();
    public SkillNetReturnData m_SkillNetReturnData = new SkillNetReturnData();
    public CharacterFSM m_fsm = new CharacterFSM();
    public Vector3 attackPosition;
    public int charUniqID;
    public long m_ObjectID;
    public int m_IngameObjectID;
    public int m_nSpawnerId;
    public int m_nTeam;
    public int m_currSkillIndex;
    public int m_UseSkillIndex;
    public int m_ComboCount;
    public Vector3 m_atkMovingDir;
    /// <summary>
    /// -1 until a summon slot is assigned.
    /// </summary>
    public int m_SummonSlotIndex = -1;
    public float m_spwanTime;
    /// <summary>
    /// Unscaled radius; GetRadius multiplies it by the local x scale, e.g. 0.5 at scale 2 gives 1.
    /// </summary>
    public float m_fRadius = 0.5f;
    public bool m_bAttackMove;
    public bool m_bBossSuperArmor;
    public bool m_bFront = true;
    public bool m_bGuardPress;
    /// <summary>
    /// While true, CheckMontionStateChange lets any motion replace the current one.
    /// </summary>
    public bool m_bMotionCancel = true;
    public bool m_Silence;
    public bool m_bSelectFocus;
    public bool m_bCollisionDetection = true;
    public EventTriggerData m_EventTriggerData;
    private CharacterBase m_AttackTarget;
    private Dictionary<string, Transform> m_dicEffectBone = new Dictionary<string, Transform>();
    /// <summary>
    /// One-shot: OnAiEventEnd clears it before calling it.
    /// </summary>
    private Action m_MoveEndCallBack;
    #endregion

    public CharacterBase attackTarget { get { return m_AttackTarget; } set { m_AttackTarget = value; } }
    public CHAR_STATE chrState { get { return m_CharState; } set { m_CharState = value; } }

    /// <summary>
    /// Each reference already set is kept; otherwise the component is found on the object or added,
    /// so only missing parts are created.
    /// </summary>
    protected virtual void Awake()
    {
        m_MyObj = transform;
        m_spwanTime = 0.0f;
        if (m_BuffController == null)
            m_BuffController = new BuffController(this);
        if (m_skSender == null)
            m_skSender = GetComponent<SkillSender>() ?? gameObject.AddComponent<SkillSender>();
        if (ksAnimation == null)
            ksAnimation = GetComponent<KSAnimation>();
        if (m_CharAi == null)
            m_CharAi = GetComponent<AI>();
        if (m_EffectSkillManager == null)
            m_EffectSkillManager = GetComponent<EffectSkillManager>() ?? gameObject.AddComponent<EffectSkillManager>();
        if (m_CharacterDamageEffect == null)
        {
            m_CharacterDamageEffect = GetComponent<CharacterDamageEffect>() ?? gameObject.AddComponent<CharacterDamageEffect>();
            m_CharacterDamageEffect.Character = this;
            // 모델의 렌더러: 등장/피격/사망 재질 효과가 바꾸고 되돌립니다.
            m_preFabRenderer.AddRange(GetComponentsInChildren<Renderer>(true));
            m_CharacterDamageEffect.SetMeshRenderer(m_preFabRenderer);
        }
        // 인게임에서만 체력바와 데미지 숫자를 띄웁니다 (데미지 숫자는 몸 충돌체 높이, 체력바는 UI_HP 프리팹을 씁니다).
        if (SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME)
        {
            if (m_damageUI == null && GetComponent<CapsuleCollider>() != null)
                m_damageUI = GetComponent<DamageUI>() ?? gameObject.AddComponent<DamageUI>();
            // If the prefab does not load, m_hpBar stays null and hit handling skips the bar.
            if (m_hpBar == null && Resources.Load(HP_BAR_PATH, typeof(GameObject)) != null)
                m_hpBar = GetComponent<HPbar>() ?? gameObject.AddComponent<HPbar>();
        }
    }

    protected virtual void Update()
    {
        m_spwanTime += Time.deltaTime;
        // Cooldowns drop by frame time and may end slightly below zero; at 1/30s frames, 0.5s
        // takes 15 frames.
        foreach (CAttackInfo kInfo in m_AttackInfos.Values)
            if (kInfo.skillinfo.fCheckCoolTime > 0.0f)
                kInfo.skillinfo.fCheckCoolTime -= Time.deltaTime;
        // A dead character's buffs stop updating until it is alive again.
        if (m_BuffController != null && m_CharState == CHAR_STATE.ALIVE)
            m_BuffController.UpdateBuff();
    }

    /// <summary>
    /// After this the buff controller and target are null; the methods that use them check for null
    /// first.
    /// </summary>
    protected override void Destroy()
    {
        if (m_BuffController != null)
            m_BuffController.DestroyBuffController();
        m_BuffController = null;
        m_AttackTarget = null;
    }

    #region setup
    public void SetCharType(eCharacter eType) { m_CharacterType = eType; }
    public void SetTeam(int nTeam) { m_nTeam = nTeam; }
    public void SetEventTriggerData(EventTriggerData kData) { m_EventTriggerData = kData; }
    public void SetCollisionDetection(bool bOn) { m_bCollisionDetection = bOn; }
    public float GetRadius() { return m_fRadius * m_MyObj.transform.localScale.x; }
    public void SetMoveEndCallBack(Action kCallBack) { m_MoveEndCallBack = kCallBack; }

    // AI 행동이 끝났을 때: 이동이 끝나면 SetMoveEndCallBack 으로 맡긴 일을 한 번 합니다.
    public void OnAiEventEnd(ref NpcAction p_Action)
    {
        // Only a finished move action fires the callback; clearing it before the call lets the
        // callback set a new one.
        if (p_Action != null && p_Action.m_ActionTypeAndInfo.Key == (int)NpcAction.eNpcActionType.eMOVING && m_MoveEndCallBack != null)
        {
            Action kCall = m_MoveEndCallBack;
            m_MoveEndCallBack = null;
            kCall();
        }
    }

    public void SetCharEffectBone(Transform kRoot)
    {
        m_dicEffectBone.Clear();
        if (kRoot == null)
            return;
        foreach (Transform kChild in kRoot.GetComponentsInChildren<Transform>())
            m_dicEffectBone[kChild.name] = kChild;
    }

    public Transform GetCharEffectBone(string strName)
    {
        Transform kBone;
        return m_dicEffectBone.TryGetValue(strName, out kBone) ? kBone : transform;
    }

    public void SetCharacterHide(eSTATE_HIDE eHide)
    {
        // Only hide value 0 shows the model; any other value hides it. Only active renderers are
        // reached, because inactive children are not included.
        bool bShow = eHide == 0;
        foreach (Renderer kRenderer in GetComponentsInChildren<Renderer>())
            kRenderer.enabled = bShow;
    }

    public static bool IsEnemy(CharacterBase kA, CharacterBase kB)
    {
        if (kA == null || kB == null)
            return false;
        // A null on either side is never an enemy; characters on the same team are never enemies.
        return kA.m_nTeam != kB.m_nTeam;
    }
    #endregion

    #region skills
    public void InitAttackInfos()
    {
        m_AttackInfos.Clear();
        m_currSkillIndex = 0;
        // 내 캐릭터는 가진 스킬을 모두 올려 둡니다 (스킬 창은 슬롯의 스킬 코드로 바로 찾습니다).
        if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase == this)
            foreach (int nSkill in SkillDataManager.instance.MySkills.Keys)
                GetAttackInfo(nSkill);
        // NPC 는 행이 잇는 스킬을 올려 둡니다 (NpcAI 는 m_AttackInfos 를 스킬 코드로 바로 읽습니다).
        NpcInfo.NpcProp kProp = m_CharacterType == eCharacter.eNPC && m_CharAi != null ? m_CharAi.GetNpcProp() : null;
        if (kProp != null)
            foreach (int nSkill in kProp.link_SkillCode)
                GetAttackInfo(nSkill);
    }

    public CAttackInfo GetAttackInfo(int nSkillIndex)
    {
        CAttackInfo kInfo;
        // A code that Load returns null for is not cached, so it is looked up again on every call.
        if (!m_AttackInfos.TryGetValue(nSkillIndex, out kInfo))
        {
            kInfo = SkillDataManager.instance.Load(nSkillIndex);
            if (kInfo != null)
                m_AttackInfos[nSkillIndex] = kInfo;
        }
        return kInfo;
    }

    public void InitCurrAttackIndex() { m_currSkillIndex = 0; }

    public void InitBuffSkill(int nSkillIndex)
    {
        CAttackInfo kInfo = GetAttackInfo(nSkillIndex);
        // The cooldown is cleared so the skill can be used at once.
        if (kInfo != null)
            kInfo.skillinfo.fCheckCoolTime = 0.0f;
    }

    public void SetGradeUpSkillLode()
    {
        foreach (CAttackInfo kInfo in m_AttackInfos.Values)
            kInfo.skillinfo.fCheckCoolTime = 0.0f;
    }

    // 히트 시점: 현재 스킬로 범위 안 대상에게 데미지를 줍니다.
    public void HitPoint_Attack(int nHitIndex)
    {
        CAttackInfo kInfo = GetAttackInfo(m_currSkillIndex);
        if (kInfo == null || m_skSender == null)
            return;
        // The hit uses m_currSkillIndex, so the attacker must set it before the attack (AutoAI
        // does this before attacking).
        m_skSender.DoSkill(this, m_MyObj.transform.position, kInfo.skillinfo, nHitIndex, false);
    }

    public void GetHitSkill(CharacterBase kAttacker, SkillDataInfo.SkillInfo kSkill, int nHitIndex, bool bDot)
    {
        // Hits on a dead character or with no attacker are ignored.
        if (kAttacker == null || m_CharState == CHAR_STATE.DEATH)
            return;
        bool bCri = false;
        double dDamage = DamageManager.instance.DamageProcess(kAttacker, this, kSkill, nHitIndex, ref bCri, bDot);
        m_HitSkillNetData.m_iDamage = (long)dDamage;
        if (damageCalculationData != null)
            damageCalculationData.fCURRENT_HIT_POINT = System.Math.Max(0.0, damageCalculationData.fCURRENT_HIT_POINT - dDamage);
        if (m_damageUI != null)
            m_damageUI.ShowDamageUI(dDamage, bCri);
        if (m_hpBar != null)
            m_hpBar.SetHPBarValue();
        // The first attacker becomes the target when there is none, so an idle character fights
        // back.
        if (m_AttackTarget == null)
            SetAttackTarget(kAttacker, false);
    }

    public void BuffLinkSkill(CharacterBase kSource, SkillDataInfo.SkillInfo kSkill, int nHitIndex, bool bCheck, ref List<long> listStatusIDs, ref int nStatusNum)
    {
        if (m_BuffController == null || kSkill == null)
            return;
        BuffData kBuff = BuffController.CreateBuffFactory(kSource, m_BuffController, kSkill, nHitIndex);
        if (kBuff == null)
            return;
        // The skill code is recorded and the count raised only for a successful add; both are the
        // caller's and grow across calls.
        if (m_BuffController.AddBuff(kBuff, bCheck) == BuffController.eBuffResult.eSUCCESS)
        {
            listStatusIDs.Add(kSkill.skill_Code);
            ++nStatusNum;
        }
    }

    public void AddExtraBuff(int nSkillIndex, BuffData kBuff, float fTime)
    {
        if (m_BuffController == null || kBuff == null)
            return;
        m_BuffController.AddBuff(kBuff);
    }

    public void BuffDataChangeCallBack(BuffData kBuff)
    {
        if (damageCalculationData != null)
            damageCalculationData.SetDamageCalculationData();
    }

    // 소환수 스킬 정보를 소환수 데이터에서 다시 채웁니다.
    public void InitAttackInfo_Summon(ref EffectSkillManager kEffectSkillManager)
    {
        m_AttackInfos.Clear();
        // A null argument keeps the current effect manager.
        m_EffectSkillManager = kEffectSkillManager ?? m_EffectSkillManager;
        NpcInfo.NpcProp kProp = m_CharAi != null ? m_CharAi.GetNpcProp() : null;
        // A summon with no NPC data or no pattern list ends with no skills loaded.
        if (kProp == null || kProp.m_NewPatternSkillId == null)
            return;
        for (int i = 0; i < kProp.m_NewPatternSkillId.Count; ++i)
            GetAttackInfo(kProp.m_NewPatternSkillId[i]);
    }

    public void ShowDropGold(double dGold)
    {
        if (m_damageUI != null)
            m_damageUI.ShowDropGoldUI(dGold);
    }

    // 황금 던전 보너스: E 는 공격력 두 배, Q 는 체력 회복.
    public void Cheat(KeyCode eKey)
    {
        if (damageCalculationData == null)
            return;
        if (eKey == KeyCode.E)
            damageCalculationData.AttackUp(damageCalculationData.nCHAR_BASE_PHYSICAL_ATTACK);
        else if (eKey == KeyCode.Q)
            damageCalculationData.fCURRENT_HIT_POINT = damageCalculationData.fMAX_HIT_POINT;
    }

    public void ShieldGuard_Unlock()
    {
        m_GuardState = SHIELDGUARD_STATE.eNONE;
        m_bGuardPress = false;
    }

    public void StopMagicianGuardEff()
    {
        if (m_EffectSkillManager != null)
            m_EffectSkillManager.StopAllEffect();
    }

    public void ComboStop()
    {
        m_ComboCount = 0;
        if (m_charController != null)
            m_charController.SetAttackCombo_End();
    }
    #endregion

    #region target / move
    public void SetAttackTarget(CharacterBase kTarget, bool bForce)
    {
        if (kTarget == this)
            return;
        // The target changes only when forced, when there is none, or when the current one is dead
        // or inactive; a character never targets itself.
        if (bForce || m_AttackTarget == null || GetTargetDieCheck(m_AttackTarget))
            m_AttackTarget = kTarget;
    }

    public bool GetTargetDieCheck(CharacterBase kTarget)
    {
        // An inactive object counts as dead for targeting.
        return kTarget == null || kTarget.m_CharState == CHAR_STATE.DEATH || !kTarget.gameObject.activeSelf;
    }

    public void LookAtY(Vector3 vTarget)
    {
        // Flattening the target to the character's own height keeps the turn around the Y axis; a
        // near-zero distance is skipped so LookAt is not given the character's own position.
        vTarget.y = m_MyObj.transform.position.y;
        if ((vTarget - m_MyObj.transform.position).sqrMagnitude > 0.0001f)
            m_MyObj.transform.LookAt(vTarget);
    }

    public bool CheckCanMove(Vector3 vOffset, eAffectCode eCode, out Vector3 vDest, eSkillActionType eAction)
    {
        // vDest is set even when the move is refused.
        vDest = m_MyObj.transform.position + vOffset;
        if (m_CharState == CHAR_STATE.DEATH)
            return false;
        // Any move-disable count above zero blocks movement.
        if (m_BuffController != null && m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eMOVE) > 0)
            return false;
        return true;
    }

    public bool Move(Vector3 vOffset, eAffectCode eCode, eSkillActionType eAction)
    {
        Vector3 vDest;
        if (!CheckCanMove(vOffset, eCode, out vDest, eAction))
            return false;
        // The position is set directly, with no collision check here.
        m_MyObj.position = vDest;
        return true;
    }

    public void CharRevivalPosition(BroadCastReviveRepl kRepl, bool bMe)
    {
        SetCharRevival();
    }
    #endregion

    #region motion
    public bool CheckMontionStateChange(MOTION_STATE eState, object kParam)
    {
        if (m_CharState == CHAR_STATE.DEATH)
            return false;
        // A change is allowed when motion cancel is on or the requested state is already current.
        return m_bMotionCancel || m_MotionState == eState;
    }

    public void SetChangeMotionState(MOTION_STATE eState)
    {
        m_MotionState = eState;
        m_fsm.m_CurrentState = eState;
    }

    // 기타 동작: 동작 상태를 ETC 로 두고 상태 이름의 애니메이션을 재생합니다.
    public void SetETCMotion(ObjectState_ETC.eSTATE eState)
    {
        SetChangeMotionState(MOTION_STATE.eMOTION_ETC);
        if (ksAnimation != null)
            ksAnimation.PlayAnim(eState.ToString(), 0.15f, 1f);
    }

    public void CameraAnimatorInit()
    {
        if (m_CameraManager != null)
            m_CameraManager.CameraAnimatorInit();
    }
    #endregion

    #region life
    public void CheckDie(DIE_TYPE eType)
    {
        // Repeated calls after death do nothing, and a character with HP above 0 is not killed.
        if (m_CharState == CHAR_STATE.DEATH || damageCalculationData == null)
            return;
        if (damageCalculationData.fCURRENT_HIT_POINT > 0)
            return;
        // Negative HP is clamped to 0 before death is handled.
        damageCalculationData.fCURRENT_HIT_POINT = 0;
        // 보스가 쓰러지면 보스 사망 컷신을 그 자리에서 틉니다.
        if (this == NpcManager.instance.NpcBoss)
            EventTriggerManager.instance.BossDieSceneStart();
        // SetDie runs first, so buffs end and the target clears for every character type before
        // the NPC rewards.
        SetDie();
        // 쓰러진 몬스터: 죽음 상태로 넘기고(쓰러지는 동작은 없으니 곧바로 사라질 때를 기다림), 인게임이면 내 캐릭터가 경험치와 드롭을 받습니다.
        NpcAI kNpcAI = m_CharacterType == eCharacter.eNPC ? m_CharAi as NpcAI : null;
        if (kNpcAI == null)
            return;
        kNpcAI.SetDieState(eType);
        kNpcAI.m_DieVar.m_bGowayWait = true;
        // Experience, drops and mission counts are given only during the in-game flow and only
        // when the NPC has data.
        if (MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME && kNpcAI.GetNpcProp() != null)
        {
            InGameItemManager.instance.GainExp(kNpcAI.GetNpcProp().Npc_Exp);
            InGameItemManager.instance.SetNpcDropReward(m_MyObj.position, kNpcAI.GetNpcProp());
            MissionManager.instance.CheckMission_NpcType(kNpcAI.GetNpcProp());
            // 튜토리얼의 몬스터 처치 단계(1층)는 쓰러진 몬스터를 셉니다.
            if (TutorialManager.instance.m_TutorialStepType == eTUTORIAL_STEP.NPCKILL)
                TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor);
        }
    }

    public void SetDie()
    {
        m_CharState = CHAR_STATE.DEATH;
        SetChangeMotionState(MOTION_STATE.eMOTION_DIE);
        m_AttackTarget = null;
        if (m_BuffController != null)
            m_BuffController.AllBuffEnd();
        // The revive popup opens only for the local player's character; NPC and hero NPC types are
        // excluded, and an empty player list skips the check.
        if (m_CharacterType != eCharacter.eNPC && m_CharacterType != eCharacter.eHERONPC && PlayerManager.instance.m_PlayerInfo.Count > 0 && this == PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase)
            ShowRisenPopup();
    }

    public void SetCharRevival()
    {
        m_CharState = CHAR_STATE.ALIVE;
        if (damageCalculationData != null)
            damageCalculationData.fCURRENT_HIT_POINT = damageCalculationData.fMAX_HIT_POINT;
        SetChangeMotionState(MOTION_STATE.eMOTION_NONE);
        // The object is reactivated in case it was switched off after death.
        gameObject.SetActive(true);
    }

    public void SetRevival() { SetCharRevival(); }

    public void ShowRisenPopup()
    {
        InGameManager.instance.m_bRisenPopup = true;
        InGameManager.instance.m_RisenTimer = RISEN_WAIT_TIME;
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.RisenPopup);
    }

    public void SendRisenPkt()
    {
        // The popup flag is cleared before the revive request is sent.
        InGameManager.instance.m_bRisenPopup = false;
        NetworkManager.instance.networkSender.SendRisenReq(0);
    }

    // 부활하지 않으면 판은 실패로 끝납니다: 실패 결과 창의 버튼이 들어오기 전 화면으로 돌아갑니다.
    public void GoToPrevScene()
    {
        InGameManager.instance.m_bRisenPopup = false;
        // The failed-run handling belongs to InGameManager; this only closes the revive popup
        // state first.
        InGameManager.instance.SetIngameFail();
    }
    #endregion
}
