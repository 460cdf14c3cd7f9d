using System.Globalization;
using UnityEngine;
using static SkillDataInfo;

/// <summary>
/// @file	ProjectileTrap.cs
/// @brief %ProjectileTrap 함정 스크립트
/// </summary>
public class ProjectileTrap : ObteVex.KSMono
{
	private SkillInfo m_skillInfo = null;
	
	private CharacterBase m_charObject = null;
	private float m_fRadius = 0f;

	private SkillSender m_SkillSender = null;
	private Animator m_Animator = null;

	private int m_iHitIndex;		//이펙트 인덱스 번호
	private int m_iObjListIdx;	//오브젝트 리스트 순번

	private bool m_bEndActionStart = false;
	private float m_DestroyTime	  = 0;
	/// <summary>
	/// 무기정보 세팅하기
	/// </summary>
	public void Init (
		CharacterBase charObject
		,SkillInfo skillInfo
		, int	p_iIndex
		, int	p_ObjIdx
		, float p_fRadius)
	{
		m_skillInfo = skillInfo;
		m_charObject =	charObject;
		m_fRadius = p_fRadius;

		m_iHitIndex			= p_iIndex;
		m_iObjListIdx		= p_ObjIdx;
		m_bEndActionStart = false;

		m_DestroyTime	 = m_skillInfo.projectTileInfo[m_iHitIndex].DestroyTime;
		//투사체 타입에 따른 준비 구하거나 설정
		switch (skillInfo .action_Type)
		{
			//마방진
			case eSkillActionType.eMAGICCIRCLE :
				if(charObject.attackTarget != null){
					transform.position = charObject.attackTarget.m_MyObj.transform.position;
				}
				else
				{
					transform.position = charObject.m_MyObj.transform.position;
				}
				break;
			default :
				transform.position = charObject.m_MyObj.transform.forward * m_skillInfo.skill_Dist + charObject.m_MyObj.transform.forward * charObject.GetRadius () + transform .position;  //POS
				break;
		}

		//투사체 타입에 따른 준비
		if (skillInfo.target_Type == eTargetType.eAREA)
		{
			//타겟 설정이 마방진 타입인 경우 y축을 지형에 맞춘다.
			NavMeshHit hit;
			// Snaps the trap onto the navmesh within 10 units, using area mask 255, so an area
			// trap follows the ground height; a failed sample keeps the position.
			if (NavMesh.SamplePosition (transform.position, out hit, 10.0f, 255))
				transform.position = hit.position;
		}
		
		//스킬 발사자 생성
		if (m_SkillSender == null)
		{
			m_SkillSender = gameObject.GetComponent<SkillSender>();
		}

		if (m_Animator == null)
		{
			m_Animator = gameObject.GetComponent<Animator>();
		}

		// Re-enabled on every Init because Update disables it when the animation finishes.
		m_Animator.enabled = true;
		//타겟 예외 리스트 초기화
		m_SkillSender.ClearExceptionTarget();
	}
	
	public void Update()
	{
		if( m_Animator != null)
		{ 
			// Layer 0 reaches normalizedTime 1 once its state has played through. Disabling the
			// animator keeps EndAction from firing again.
			if( m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
			{
				m_Animator.enabled = false;
				EndAction();
			}
		}
		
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
						if (m_charObject.m_EffectSkillManager.m_PlayingEffObjs[ii].m_EffPrefab != null && m_charObject.m_EffectSkillManager.m_PlayingEffObjs[ii].m_EffPrefab.name.Equals(m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_EffPrefab.name))
						{
							m_charObject.m_EffectSkillManager.m_PlayingEffObjs.RemoveAt(ii);
						}
					}
				}
				// Unlike the other skill effects, the flag is only cleared once DestroyTime has
				// run out.
				m_bEndActionStart = false;
			}
		}
	}



	//내캐릭터만 기존 카메라 애니메이터를 --> 스킬 애니메이션 컨트롤러로 변경한다
	public void CameraAnimatorInit()
	{
		// Only the local player's camera is changed.
		if(m_charObject.charUniqID == 0)
		{
			//기존 카메라 애니메이터를 복사한 카메라를 만든다

			m_charObject.m_CameraManager.CameraAnimatorInit();
		}
	}


	//내캐릭터만 기존 카메라 애니메이터 컨트롤 --> 하는 일이 스캔 화면이라
	public void CameraAnimatorControllerChange(string p_strName)
	{
		if(m_charObject.charUniqID == 0)
		{
			//기존 카메라 애니메이터를 복사한 카메라를 만든다
			
			m_charObject.m_CameraManager.CameraAnimatorControllerChange(p_strName);
		}
	}


	
	public void EndAction()
	{
		//이펙트 프리펩 끝부분 호출
		m_bEndActionStart = true;

		string strName = m_skillInfo.projectTileInfo [0].endName;

		if (!strName.Equals ("NONE")) {
			// 마법 시전 및 사기진직 마나트랩은 함정 진입시 이펙트 생성  
			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_EffPrefab.SetActive (false);
			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_EffPrefab.transform.position = transform.position;
			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_EffPrefab.SetActive (true);
			
			//추가 (FIXED) -- 함정시 이펙트 끌패 문제
			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_bIsPlaying = true;
			m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Add (m_skillInfo.projectTileInfo [0].pTileEndObjList [0]);
		}

		//지속적인 디버프스킬이나 버프스킬이라 여기에 타격계산 하지 않는다
	}
	
	/// <summary>
	/// Animation event. eventParams is "hitIndex" or "hitIndex,x,z".
	/// </summary>
	public void HitPoint_Attack(string eventParams)
	{
		string[] spplitArray = eventParams.Split(',');
		
		// Switches the character's skill index to this trap's skill for the hit, then restores it.
		int beforeSkillIndex = m_charObject.m_UseSkillIndex;
		m_charObject.m_UseSkillIndex = m_skillInfo.skill_Code;

		
		// Any part count other than 3 uses only the first value and hits at the trap position.
		if(spplitArray.Length != 3)
		{
			m_charObject.attackPosition = transform.position;
			m_charObject.HitPoint_Attack(int.Parse(spplitArray[0]));
		}
		else
		{
			// The offset is rotated by the trap's rotation, and its y is the trap's own height.
			// Example: an unrotated trap at y 2 attacks at y 4.
			m_charObject.attackPosition = transform.position + transform.rotation * new Vector3 (float.Parse (spplitArray [1], CultureInfo.InvariantCulture), transform.position.y, float.Parse (spplitArray [2], CultureInfo.InvariantCulture));
			m_charObject.HitPoint_Attack (int.Parse (spplitArray [0]));
		}
		
		m_charObject.m_UseSkillIndex = beforeSkillIndex;
	}

	protected override void Destroy()
	{
		SafeRelease (m_skillInfo);
		SafeRelease (m_charObject);
		SafeRelease (m_SkillSender);
		SafeRelease (m_Animator);
	}
}
