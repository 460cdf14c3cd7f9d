/*
 * Runs a timed ground-field skill around its caster. Init copies the skill's interval and effect
 * slot indices, and resets the caster's channeling state. Update then deals a hit each time the
 * interval timer runs out. Deal applies the skill locally when offline; when online it acts only
 * for the character with charUniqID 0, which also sends the targets in range to the server. After
 * the caster's channeling is cancelled and the destroy time has run below zero, the end step
 * deactivates the effect slot and drops matching entries from the caster's playing-effect list.
 */
using UnityEngine;
using System.Collections.Generic;
using static SkillDataInfo;
/// <summary>
/// @file	ProjectileSacrificeField.cs
/// @brief %ProjectileSacrificeField 제물-마녀의 대지
/// </summary>
public class ProjectileSacrificeField : ObteVex.KSMono
{
	private SkillInfo m_skillInfo = null;
	private GameObject m_goTarget = null;
	private CharacterBase m_charObject = null;
	private float m_fTotalPlayTime= 0f;
	private float m_fIntervalTimeTime= 0f;
	private float m_fPlayTime		  = 0f;//반복시간 

	private int m_iHitIndex;		//이펙트 인덱스 번호
	private int m_iObjListIdx;	//오브젝트 리스트 순번

	private bool m_bEndActionStart = false;
	private float m_DestroyTime	  = 0;

	private SkillSender m_SkillSender = null;
	/// <summary>
	/// 무기정보 세팅하기
	/// </summary>
	public void Init (
		CharacterBase charObject
		, SkillInfo skillInfo
		, int	p_iIndex
		, int	p_ObjIdx)
	{
		m_skillInfo = skillInfo;
		m_charObject =	charObject;
		// The target passed to every DoSkill call is the caster's own object.
		m_goTarget = m_charObject.m_MyObj.gameObject;
		m_iHitIndex			= p_iIndex;
		m_iObjListIdx		= p_ObjIdx;
		m_bEndActionStart = false;

		m_DestroyTime	 = m_skillInfo.projectTileInfo[m_iHitIndex].DestroyTime;
		
		//스킬상태
		m_fTotalPlayTime = skillInfo.buff_Time[0];		//전체 시간
		// buff_Time needs at least two entries. Index 1 is the interval that Update reloads into
		// m_fPlayTime after each hit.
		m_fIntervalTimeTime = skillInfo.buff_Time[1];		//간격 시간
		
		//스킬 발사자 생성
		m_SkillSender = gameObject.GetComponent<SkillSender>();

		charObject.m_ChannelingState.m_bCancel = false;
		charObject.m_ChannelingState.m_fChannelingInterValTime = skillInfo.buff_Time[1];
		charObject.m_ChannelingState.m_fChannelingTime = 0.0f;
		//타겟 예외 리스트 초기화
		m_SkillSender.ClearExceptionTarget();
	}
	
	void Update ()
	{ 
		// m_fPlayTime starts at 0, so the first frame after Init drives it below zero and hits at
		// once. With an interval of 0.5, the next hits follow roughly every 0.5 seconds.
		if (m_skillInfo != null && m_charObject != null)
		{
			//전체시간 갱신
			m_fPlayTime -= Time.deltaTime ;
			//네트워킹 이펙트나 타격사용 
			if( m_fPlayTime < 0f )
			{
				m_fPlayTime = m_fIntervalTimeTime;
				Deal(m_skillInfo);   //히트(데미지)
			}
			
			// Cancellation is read from the caster's channeling state, which Init cleared to
			// false.
			if( m_charObject.m_ChannelingState.m_bCancel)
			{
				//기존 이펙트를 끌수 있도록 처리하자
				EndAction();
			}

			if (m_bEndActionStart)
			{
				m_DestroyTime -= Time.deltaTime;
				
				if (m_DestroyTime < 0f)
				{
					m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_EffPrefab.SetActive(false);

					//끌시 --
					m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_bIsPlaying = false;
					m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_fPlayTime = 0.0f;

					//캐릭터의 플레잉 객체가 남으면 타격시 문제 발생
					for (int ii = m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Count - 1; ii >= 0; --ii)
					{
						// The loop walks backwards so that RemoveAt does not shift entries it has
						// not visited yet. Every entry whose prefab name matches this slot's
						// prefab is removed, not only the first.
						if (m_charObject.m_EffectSkillManager.m_PlayingEffObjs[ii].m_EffPrefab != null && m_charObject.m_EffectSkillManager.m_PlayingEffObjs[ii].m_EffPrefab.name.Equals(m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_EffPrefab.name))
						{
							m_charObject.m_EffectSkillManager.m_PlayingEffObjs.RemoveAt(ii);
						}
					}
				}
				m_bEndActionStart = false;
			}
		}
	}

	private void EndAction()
	{
		m_bEndActionStart = true;
	}
	
	private void Deal(SkillInfo p_SkillInfo)
	{
		if (InGameManager.instance.m_bOffLine)
		{
			if (m_SkillSender != null)
			{
				m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0, false);
			}
		}
		else if (InGameManager.instance.m_bOffLine == false && m_charObject.charUniqID == 0)
		{
			// Only charUniqID 0 reports while online; for other characters Deal does nothing. The
			// request carries the targets that DoSkill left in range.
			List<CharacterBase> charlist = new List<CharacterBase>();

			m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0, true);//서버에 데미지입력값 주려고 상태이상 침해함
			List<CharacterBase> temp = m_SkillSender.GetTargetsInRange();

			if (temp != null)
			{
				charlist.AddRange(temp);
			}
			
			NetworkManager.instance.networkSender.SendPcAttackReq (m_charObject.m_IngameObjectID,m_charObject.m_UseSkillIndex,false,
				                                                       m_charObject.m_MyObj.transform.position,
				                                                       m_charObject.m_MyObj.transform.forward,
				                                                       charlist, 0, (byte)m_charObject.m_charController.m_AtkComboTree);
		}
	}

	
	public static int[] GetAttackInfoID(ProjectTileInfo p_ProjectTileInfo)
	{
		// Always returns null, so callers get no attack IDs from this type.
		return null;
	}


	protected override void Destroy()
	{
		// Releases each reference that Init stored.
		SafeRelease (m_skillInfo);
		SafeRelease (m_goTarget);
		SafeRelease (m_charObject);
		SafeRelease (m_SkillSender);
	}
}
