/*
 * Runs a stationary area skill placed on a target, on the caster or at a point ahead. It applies
 * its skill once per interval until its lifetime runs out, then hides its effect. Init must run
 * first to set the position, timings and SkillSender; Update then counts both timers down and
 * calls Deal on each tick. Offline, Deal applies the skill locally; online, only a caster with
 * charUniqID 0 hits targets and reports them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProjectileBlizzard : ObteVex.KSMono 
{
	private SkillDataInfo.SkillInfo m_skillInfo	=	null;				// 스킬정보

	private GameObject	m_goTarget	= null;									// 타겟 게임 오브젝트
	private CharacterBase	m_charObject	= null;						// 자기자신 게임 오브젝트

	private float		m_fTotalPlayTime = 0;
	private float		m_fIntervalTimeTime = 0;
	private float		m_fPlayTime = 0;
    /// <summary>
    /// These pick the projectTileInfo entry and its pTileObjList effect object that Update hides
    /// when the lifetime is over.
    /// </summary>
    private int         m_iHitIndex = 0;
    private int         m_iObjListIdx = 0;
    private bool        m_bEndActionStart = false;

    private SkillSender m_SkillSender = null;

    public void Init(CharacterBase charObject, SkillDataInfo.SkillInfo skillInfo, int p_iIndex, int p_ObjIdx )												// 투사체	생성시 초기화 데이터.
    {
        m_skillInfo		=	skillInfo;
        m_charObject	=	charObject;
		
		m_goTarget = charObject.m_MyObj.gameObject;
		
        m_iHitIndex = p_iIndex;
        m_iObjListIdx = p_ObjIdx;
		m_bEndActionStart = false;
		
		// Only a magic circle is moved here, onto the attack target or the caster. Other action
		// types keep their current position.
		switch (skillInfo.action_Type) 
		{
			case eSkillActionType.eMAGICCIRCLE:
				
				if(charObject.attackTarget != null)
				{
					this.transform.position = charObject.attackTarget.m_MyObj.transform.position;
				}
				else
				{
					this.transform.position = charObject.m_MyObj.transform.position;
				}
			break;
		}
		
		// Lifetime comes from buff_Time[0] and the tick interval from buff_Time[1].
		m_fTotalPlayTime = skillInfo.buff_Time[0];
		m_fIntervalTimeTime = skillInfo.buff_Time[1];

		m_SkillSender = this.gameObject.GetComponent<SkillSender>();

		// 방사형 투사체 거리 셋팅.
		if(skillInfo.skill_Dist != 0)
		{
			// The object is pushed forward by the skill distance plus the caster's radius from
			// where it now stands, so a magic circle on a target is also offset. For example,
			// distance 4, radius 1, facing +x from (0,0,0) ends at (5,0,0).
			this.transform.position = charObject.m_MyObj.transform.forward * skillInfo.skill_Dist + charObject.m_MyObj.transform.forward* charObject.GetRadius() + this.transform.position;		
		}
		// The caster's attackPosition records the final spot.
		m_charObject.attackPosition = this.transform.position;

		m_SkillSender.ClearExceptionTarget();		
	}

	void Update () 
	{
		if( m_skillInfo != null && m_charObject != null)
		{
			// m_fPlayTime starts at 0, so the first Update ticks at once; later ticks come every
			// m_fIntervalTimeTime seconds.
			m_fPlayTime -= Time.deltaTime;

			if (m_fPlayTime < 0)
			{
				m_fPlayTime = m_fIntervalTimeTime;
				Deal( m_skillInfo );
			}
            
			m_fTotalPlayTime -= Time.deltaTime;

            // Once the lifetime is over, the pooled effect entry is hidden, marked not playing and
            // its play time reset.
            if (m_fTotalPlayTime < 0)
            {
                m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_EffPrefab.SetActive(false);
                m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_bIsPlaying = false;
                m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_fPlayTime = 0;

                // The list is walked backwards so removals do not shift unvisited entries. Every
                // playing entry whose prefab name matches is dropped.
                for (int i = m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Count - 1; i >= 0; i--)
                {
                    if (m_charObject.m_EffectSkillManager.m_PlayingEffObjs[i].m_EffPrefab != null
                        && m_charObject.m_EffectSkillManager.m_PlayingEffObjs[i].m_EffPrefab.name.Equals(m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_EffPrefab.name))
                    {
                        m_charObject.m_EffectSkillManager.m_PlayingEffObjs.RemoveAt(i);
                    }
                }
            }
		}
	}
	
	private void EndAction() 
	{
		// Destroys the whole GameObject, not only this component.
		Destroy(this.gameObject);
	}

	private void Deal(SkillDataInfo.SkillInfo p_SkillInfo)
	{
		if(InGameManager.instance.m_bOffLine)
		{
			// 스킬 적용
			if(m_SkillSender != null)
			{
				m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0);
			}
		}
		else if(!InGameManager.instance.m_bOffLine &&  m_charObject.charUniqID == 0)
		{
			// Collects every target the tick reached, with no state or repeat filtering.
			List<CharacterBase> dicDragedChar = new List<CharacterBase>();

			m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0, true);

			List<CharacterBase> targetsInRange = m_SkillSender.GetTargetsInRange();
			if (targetsInRange != null) 
			{				
				dicDragedChar.AddRange(targetsInRange);	
			}
			// A request goes out every tick, even with an empty target list. It carries the
			// caster's m_UseSkillIndex rather than p_SkillInfo's code.
			NetworkManager.instance.networkSender.SendPcActiveSkillReq(m_charObject.m_IngameObjectID, m_charObject.m_UseSkillIndex,  false, m_charObject.m_MyObj.transform.position, m_charObject.m_MyObj.transform.forward, this.transform.position , dicDragedChar, 0, (int)eAffectCode.eNONE );			
		}
	}

	public static int[] GetAttackInfoID(SkillDataInfo.ProjectTileInfo p_ProjectTileInfo)
	{
		// This type has no second-skill ids, so LoadAttackInfoProjectile returns null for it.
		return null;
	}

    /// <summary>
    /// Releases the held references when the component is destroyed.
    /// </summary>
    protected override void Destroy ()
	{
		SafeRelease(m_skillInfo);
		SafeRelease(m_goTarget);
		SafeRelease(m_charObject);
		SafeRelease(m_SkillSender);
	}
}
