/*
 * Bridges animation-driven callbacks to the character's own components. Start caches the
 * CharacterBase and MyCharacterController found on the same GameObject, and each public method
 * forwards its argument to them, to the EffectSkillManager, or to CharacterFactory. The effect
 * manager is never looked up here, so other code must assign effectSkillManager before FX,
 * FX_SPAWN, FX_PROJECTILE or EffectPlay run. Methods use the cached references without checks, so
 * they need Start to have run and must not be called after DestroyAnimInterface clears them.
 */
using System.Globalization;
using UnityEngine;

// event 함수에서 Params 문자열을 파싱했을 때 넘어오는 구조
public sealed class AniBlendInfo
{
    private byte m_BlendingTime;
    private byte m_TransitionDuration;
    private byte m_NormalizedTime;

    /// <summary>
    /// Stores the three values unchanged; only getters are exposed, so an instance is fixed once
    /// built.
    /// </summary>
    public AniBlendInfo(byte blend, byte trans, byte normal)
    {
        m_BlendingTime = blend;
        m_TransitionDuration = trans;
        m_NormalizedTime = normal;
    }

    public byte blendingTime
    {
        get { return m_BlendingTime; }
    }

    public byte transDuration
    {
        get { return m_TransitionDuration; }
    }

    public byte normalizedTime
    {
        get { return m_NormalizedTime; }
    }
}

public class AnimationInterface : MonoBehaviour
{
    //* 캐릭터 오브젝트의 Transform
    private Transform m_charObj = null;

    //* 해당 캐릭터 오브젝트의 기본 스크립트
    private CharacterBase m_charScr = null;

    private MyCharacterController m_CharCtl;

    private EffectSkillManager m_EffectSkillManager = null;

    // 캐릭터 공격 콤보 종류 지정.
    public int m_CharacterKey_Combo;
    /// <summary>
    /// When true, KeyCombo_Normal stops overwriting m_CharacterKey_Combo; nothing in this class
    /// sets it after Start resets it to false.
    /// </summary>
    public bool m_CharacterKey_ComboFlag;

    #region public property
    public EffectSkillManager effectSkillManager
    {
        get { return m_EffectSkillManager; }
        set { m_EffectSkillManager = value; }
    }
    #endregion

    #region public function
    public void Start()
    {
        m_charObj = this.transform;

        m_charScr = m_charObj.GetComponent<CharacterBase>();
        m_CharCtl = m_charObj.GetComponent<MyCharacterController>();

		m_CharacterKey_Combo = 0;
		m_CharacterKey_ComboFlag = false;
    }


    //* 게임 오브젝트가 무효화 되기 전에 참조들을 정리해 주는 함수
    public void DestroyAnimInterface()
    {
        if (m_charObj != null)
        {
            m_charObj = null;
        }

        if (m_charScr != null)
        {
            m_charScr = null;
        }
        if (m_CharCtl != null)
        {
            m_CharCtl = null;
        }

        if (m_EffectSkillManager != null)
        {
            m_EffectSkillManager = null;
        }
    }

    //! Event에 키정보 넣기
    public void KeyCombo_Normal(eAttackCombo_Key Combo_KeyTime)
    {
        // Only the character whose charUniqID is 0 records combo input, and other characters
        // ignore the call. The controller state is always updated, while the int copy stays frozen
        // whenever the flag is set.
        if (m_charScr.charUniqID == 0)
        {
            m_CharCtl.m_CurAtkComboState = Combo_KeyTime;

			if( false == m_CharacterKey_ComboFlag )
			{
				m_CharacterKey_Combo = (int)Combo_KeyTime;
			}
        }
    }

    public void MoveForward(string eventParams)
    {
        // Expects at least two comma-separated numbers parsed with invariant culture, e.g.
        // "1.5,0.2" passes 1.5 and 0.2; extra parts are ignored and fewer than two throws.
        string[] sTempPapameter = eventParams.Split(',');
        m_charScr.m_AniMove.AttactMoveSet_Distance(
            gameObject
            , float.Parse(sTempPapameter[0], CultureInfo.InvariantCulture)
            , float.Parse(sTempPapameter[1], CultureInfo.InvariantCulture)
            );
    }

    public void FX() 
    {
        effectSkillManager.FX_Play(m_charScr);
    }
	public void FX_SPAWN() 
	{
		effectSkillManager.SetEffSPAWN(m_charScr);
	}
    public void FX_PROJECTILE(int p_iHitIndex)
    {
        effectSkillManager.FX_PlayProjectile(m_charScr, p_iHitIndex);
    }

    //* EffectSkillManager instance의 EffectPlayStart() 함수로 Event 호출
    public void EffectPlay(string prms)
    {
		effectSkillManager.EffectPlayStart(m_charScr, prms);
	}

    public void HideSelf(eSTATE_HIDE param)
    {
        m_charScr.SetCharacterHide(param);
    }

    public void ActiveSelf(int activeIdx)
    {
        bool bActive = false;
        // Only 1 counts as active: 1 passes false to the static SetHideEquipParts, and any other
        // value passes true.
        if (activeIdx == 1)
            bActive = true;

        CharacterFactory.SetHideEquipParts(!bActive);
    }

    public void GoNextFloor()
    {
    }

    public void RadialBlur_Start(string eventParams)
    {
    }

    public void RadialBlur_Stop()
    {
    }
    #endregion
}
