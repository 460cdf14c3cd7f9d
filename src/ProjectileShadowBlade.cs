using UnityEngine;
using System.Collections.Generic;
using static SkillDataInfo;
/// <summary>
/// @file	ProjectileShadowBlade.cs
/// @brief %ProjectileShadowBlade 그림자 칼날
/// </summary>
public class ProjectileShadowBlade : ObteVex.KSMono
{
	private SkillInfo m_skillInfo = null;
	private GameObject m_goTarget = null;
	private CharacterBase m_charObject = null;
	
	private float m_prevTotalTime  = 0.0f;
	private float m_fTotalPlayTime = 0.0f;
	private float m_fIntervalTimeTime = 0.0f;
	private float m_fPlayTime			= 0.0f;//반복시간 
	private Vector3 m_targetPosition = Vector3.zero;
	private Vector3 m_forward		  = Vector3.zero;
	
	private int m_iHitIndex;		//이펙트 인덱스 번호
	private int m_iObjListIdx;	//오브젝트 리스트 순번
	
	private bool m_bEndActionStart = false;
	private float m_DestroyTime	  = 0;

	private SkillSender m_SkillSender = null;
	/// <summary>
	/// Per blade, set by its own Init. A non-zero value triggers the
	/// follow-up hit in EndAction.
	/// </summary>
	private int m_SecondSkillIndex = 3423; //추가타격스킬가져오기
	private List<CharacterBase> m_dicDragedChar;
	
	private bool m_bLife = false;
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
		m_goTarget = m_charObject.m_MyObj.gameObject;
		// Requires projectTileInfo[0] to have at least one AdditiveSkill. Its first entry becomes
		// the follow-up skill.
		m_SecondSkillIndex = skillInfo.projectTileInfo [0].AdditiveSkill[0];

		m_iHitIndex			= p_iIndex;
		m_iObjListIdx		= p_ObjIdx;
		m_bEndActionStart = false;

		m_DestroyTime	 = m_skillInfo.projectTileInfo[m_iHitIndex].DestroyTime;
		// Zero, so the first FixedUpdate deals a hit immediately.
		m_fPlayTime	 = 0.0f;
		//스킬상태
		m_fTotalPlayTime = skillInfo.buff_Time[0];		//전체 시간
		m_fIntervalTimeTime = skillInfo.buff_Time[1];		//간격 시간
		// A copy of the total time; the hits do not restore the total timer from it.
		m_prevTotalTime   = skillInfo.buff_Time[0];		//임시
		
		//충돌 생성 방향확인
		m_forward = charObject.m_MyObj.transform.forward;
		// Placed ahead of this object's own position, not the character's. Example: forward
		// (0,0,1), skill_Dist 3, radius 0.5 and a start of (10,0,10) give (10,0,13.5).
		m_targetPosition = m_forward * m_skillInfo.skill_Dist + m_forward * charObject.GetRadius () + transform .position;
		// Height is flattened to the character's y, so the blade sits at the caster's level
		// whatever the forward tilt.
		m_targetPosition.y = m_goTarget.transform.position.y;  //y 좌표를 캐릭y좌표로 하기   			
		transform.position = m_targetPosition;//POS

		//스킬 발사자 생성
		m_SkillSender = gameObject.GetComponent<SkillSender>();

		//자체 파괴시작
		m_bLife = true;
		//타겟 예외 리스트 초기화
		m_SkillSender.ClearExceptionTarget();
	}
	
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timers count in physics
	/// steps.
	/// </summary>
	void FixedUpdate ()
	{
		if(m_bLife){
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
				
			}
			
			
			m_fTotalPlayTime -= Time.deltaTime;
			
			if (m_fTotalPlayTime <= 0f)
			{
				EndAction();
			}
		}
		
		// Runs even after m_bLife is cleared, so cleanup continues after the hits stop.
		if (m_bEndActionStart)
		{
			m_DestroyTime -= Time.deltaTime;
			
			if (m_DestroyTime < 0f)
			{
				if (m_skillInfo != null && m_charObject != null)
				{
					m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_EffPrefab.SetActive(false);
					
					//끌시 --
					m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_bIsPlaying = false;
					m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_fPlayTime = 0.0f;
					
					//캐릭터의 플레잉 객체가 남으면 타격시 문제 발생
					for (int ii = m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Count - 1; ii >= 0; --ii)
					{
						if (m_charObject.m_EffectSkillManager.m_PlayingEffObjs[ii].m_EffPrefab != null 
							&&  m_charObject.m_EffectSkillManager.m_PlayingEffObjs[ii].m_EffPrefab.name.Equals(m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_EffPrefab.name))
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
		// Clearing m_bLife stops further hits and keeps EndAction from running again.
		m_bLife = false;
		//이펙트 프리펩 끝부분 호출
		m_bEndActionStart = true;

		string strName = m_skillInfo.projectTileInfo [0].endName;
		// "NONE" in endName means there is no end effect to play.
		if (!strName.Equals ("NONE")) {
			// Deactivating before reactivating restarts the end effect even if it is still active
			// from an earlier cast.
			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_EffPrefab.SetActive (false);
			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_EffPrefab.transform.position = transform.position;
			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_EffPrefab.transform.rotation = Quaternion.LookRotation (m_forward);
			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_EffPrefab.SetActive (true);
			
			//추가 (FIXED) -- 사격시 이펙트 끌패 문제
			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_bIsPlaying = true;
			// Registered so the character's effect cleanup can find and remove it by name later.
			m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Add (m_skillInfo.projectTileInfo [0].pTileEndObjList [0]);
		}

		//추가 타격 -- 스킬인덱스 참조
		if (m_SecondSkillIndex != 0) {
			SkillInfo skill_info = m_charObject .GetAttackInfo (m_SecondSkillIndex).skillinfo;
			Deal (skill_info);
		}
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
			List<CharacterBase> charlist = new List<CharacterBase>();

			m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0, true);//서버에 데미지입력값 주려고 상태이상 침해함
			List<CharacterBase> temp = m_SkillSender.GetTargetsInRange();

			if (temp != null)
			{
				charlist.AddRange(temp);
			}
			
			// Reported as an active skill with the dealt skill's own code and the blade position,
			// so the follow-up is sent under its own code.
			NetworkManager.instance.networkSender.SendPcActiveSkillReq (m_charObject.m_IngameObjectID,p_SkillInfo .skill_Code,false,
			                               m_charObject.m_MyObj.transform.position,
			                               m_charObject.m_MyObj.transform.forward,
			                               transform .position,
			                               charlist, 0, 0, 0, 0.0f);
		}
	}

	public static int[] GetAttackInfoID(ProjectTileInfo p_ProjectTileInfo)
	{
		//스킬인덱스 찾기
		//추가 스킬
		int[] iTempIDArray = new int[p_ProjectTileInfo.AdditiveSkill.Length];
		for( int i = 0; i< p_ProjectTileInfo.AdditiveSkill.Length ; i++)
		{
			iTempIDArray[i] = p_ProjectTileInfo.AdditiveSkill[i];
		}

		return iTempIDArray;
	}
	
	protected override void Destroy()
	{
		SafeClear (m_dicDragedChar);
		SafeRelease (m_skillInfo);
		SafeRelease (m_goTarget);
		SafeRelease (m_charObject);
		SafeRelease (m_SkillSender);
		SafeRelease (m_dicDragedChar);
	}
}
