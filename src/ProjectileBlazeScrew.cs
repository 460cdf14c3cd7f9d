/*
 * Drives a ground projectile that travels to a point ahead of its caster, or onto the attack
 * target for a magic circle. It applies its skill at a fixed interval, pulls newly caught targets
 * toward that point, and ends after a set lifetime. Init must run first: it reads the timings and
 * options from the skill data and resets the caught-target list. Update moves the object, calls
 * Deal on each tick and calls EndAction when time runs out. Deal and EndAction share
 * m_dicDragedChar, so a target is screwed at most once per lifetime, and those still screwed at
 * the end get an airborne reaction.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProjectileBlazeScrew : ObteVex.KSMono
{
	private SkillDataInfo.SkillInfo m_skillInfo = null;
	private GameObject	m_goTarget	= null;
	private CharacterBase	m_charObject	= null;       
	private float		m_fMoveTime		= 0;
	private float		m_fMovePlayTime = 0;
	/// <summary>
	/// Remaining lifetime in seconds, counted down by Update. Deal also gives each newly caught
	/// target the value left at that moment as its screw time.
	/// </summary>
	private float		m_fTotalPlayTime = 0;
	/// <summary>
	/// Seconds between ticks, taken from buff_Time[1]. Update reloads m_fPlayTime with it after
	/// each Deal.
	/// </summary>
	private float		m_fIntervalTimeTime = 0;
	/// <summary>
	/// Countdown to the next tick. Init sets it to 0, so the first Update frame ticks at once.
	/// </summary>
	private float		m_fPlayTime = 0;
    /// <summary>
    /// Index into projectTileInfo. Together with m_iObjListIdx, an index into that entry's
    /// pTileObjList, it picks the effect object hidden at cleanup and the entry that supplies
    /// m_DestroyTime.
    /// </summary>
    private int         m_iHitIndex = 0;
    private int         m_iObjListIdx = 0;
    /// <summary>
    /// Set by EndAction. While it is set, Update counts m_DestroyTime down before cleanup.
    /// </summary>
    private bool        m_bEndActionStart = false;
    private float       m_DestroyTime = 0;

	private SkillSender m_SkillSender = null;

	private Vector3		m_targetPosition		=	Vector3.zero;      // 목표위치
	private Vector3		m_forward		= Vector3.zero;

	/// <summary>
	/// Init overwrites both values from Options[0] and Options[1]. Deal hands them to each caught
	/// target as its screw speed and shake radius.
	/// </summary>
	public float 		m_fDragSpeed = 2.3f;
	public float		m_fDestRadius = 1;

	/// <summary>
	/// Init overwrites this default with AdditiveSkill[0]. EndAction casts that skill once more
	/// when the value is non-zero.
	/// </summary>
	private int m_SecondSkillIndex = 3164;

	/// <summary>
	/// Targets already handled in this lifetime. A listed target gets no new screw, even if its
	/// buff failed to apply or was resisted.
	/// </summary>
	private List<CharacterBase> m_dicDragedChar = null;

	public void Init(CharacterBase charObject, SkillDataInfo.SkillInfo skillInfo, int p_iIndex, int p_ObjIdx)
	{
		m_skillInfo		=	skillInfo;     
		m_charObject	=	charObject;
		
		m_goTarget = charObject.m_MyObj.gameObject;
		m_SecondSkillIndex = skillInfo.projectTileInfo[0].AdditiveSkill[0];
		m_fDragSpeed = skillInfo.projectTileInfo[0].Options[0];
		m_fDestRadius = skillInfo.projectTileInfo[0].Options[1];

		m_iHitIndex = p_iIndex;
        m_iObjListIdx = p_ObjIdx;
        m_bEndActionStart = false;
		m_DestroyTime = m_skillInfo.projectTileInfo[m_iHitIndex].DestroyTime;

		m_fTotalPlayTime = skillInfo.buff_Time [0];
		m_fIntervalTimeTime = skillInfo.buff_Time [1];
		
		m_forward = charObject.m_MyObj.transform.forward;
		// The target point lies ahead of the caster by the skill distance plus the caster's
		// radius, measured from this object's position and set at the caster's height. For
		// example, forward (0,0,1), skill_Dist 5, radius 0.5 and position (2,0,3) give x 2 and z
		// 8.5.
		m_targetPosition		= m_forward * skillInfo.skill_Dist + m_forward* charObject.GetRadius() + this.transform.position;
		m_targetPosition.y      = m_goTarget.transform.position.y;
		// A magic circle is put on its end point at once: the attack target's position when there
		// is one, otherwise the point ahead.
		if (skillInfo.action_Type == eSkillActionType.eMAGICCIRCLE) 
		{
			if (charObject.attackTarget != null)
			{
				m_targetPosition = charObject.attackTarget.m_MyObj.transform.position;
			}
			this.transform.position = m_targetPosition;
		}
		
		// Travel time is distance over speed; for example, 6 / 3 gives 2 s. With speed 0 the field
		// keeps its prior value, which is 0 on a fresh component, and Update then never moves the
		// object.
		if (m_skillInfo.projectile_Speed [0] != 0) {
			m_fMoveTime = skillInfo.skill_Dist / (float)m_skillInfo.projectile_Speed [0];
		}
		
		m_SkillSender = this.gameObject.GetComponent<SkillSender>();
		
		m_dicDragedChar = new List<CharacterBase>();

		// Because m_fPlayTime is zeroed here, the first Deal happens on the next Update.
		m_bLife = true;
		m_fPlayTime = m_fMovePlayTime = 0;
		m_SkillSender.ClearExceptionTarget();	
	}
    void Update()
	{
		if (m_bLife)
		{
			if(m_fMoveTime != 0)
			{
				m_fMovePlayTime += Time.deltaTime;
				// The clamp keeps the lerp factor from passing 1 at time scale 1.
				if (m_fMovePlayTime > m_fMoveTime) {
					m_fMovePlayTime = m_fMoveTime;
				} 
				
	            if (this.transform.position != m_targetPosition)
	            {
	                // Lerping from the current position rather than the start, with a factor that
	                // grows to 1, makes the motion ease in and land exactly when the move time is
	                // used up. For example, with a 2 s move time, each frame at 0.5 s covers a
	                // quarter of the gap that is left.
	                this.transform.position = Vector3.Lerp(transform.position, m_targetPosition, m_fMovePlayTime / m_fMoveTime * Time.timeScale);      //방사 상으로 이동
	            }
	        }

			if( m_skillInfo != null && m_charObject != null)
			{
				m_fPlayTime -= Time.deltaTime;

				// A late frame does not queue extra ticks; the countdown simply restarts from the
				// interval.
				if (m_fPlayTime < 0)
				{	
					m_fPlayTime = m_fIntervalTimeTime;
					Deal( m_skillInfo );
				}
			}

	        m_fTotalPlayTime -= Time.deltaTime;

	        // EndAction clears m_bLife, so this block, and with it EndAction, runs only once per
	        // lifetime.
	        if (m_fTotalPlayTime <= 0)
	        {
	            EndAction();
	        }
		}

        // Cleanup runs once, on the first frame from EndAction on by which the destroy delay has
        // run out; the flag is cleared only then.
        if (m_bEndActionStart)
        {
            m_DestroyTime -= Time.deltaTime;

			if (m_DestroyTime < 0 &&  m_skillInfo != null && m_charObject != null) 
			{
				m_skillInfo.projectTileInfo [m_iHitIndex].pTileObjList [m_iObjListIdx].m_EffPrefab.SetActive (false);
				m_skillInfo.projectTileInfo [m_iHitIndex].pTileObjList [m_iObjListIdx].m_bIsPlaying = false;
				m_skillInfo.projectTileInfo [m_iHitIndex].pTileObjList [m_iObjListIdx].m_fPlayTime = 0;
				// The loop walks backwards so that RemoveAt does not shift the entries still to be
				// visited.
				for (int i = m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Count - 1; i >= 0; i--) 
				{
					// Entries are matched by prefab name, so every playing entry with that name is
					// dropped, not only this projectile's.
					if (m_charObject.m_EffectSkillManager.m_PlayingEffObjs [i].m_EffPrefab != null
						&& m_charObject.m_EffectSkillManager.m_PlayingEffObjs [i].m_EffPrefab.name.Equals (m_skillInfo.projectTileInfo [m_iHitIndex].pTileObjList [m_iObjListIdx].m_EffPrefab.name)) 
					{
						m_charObject.m_EffectSkillManager.m_PlayingEffObjs.RemoveAt (i);
					}
				}
				m_bEndActionStart = false;
			}
        }

	}
	private bool m_bLife = false;
	/// <summary>
	/// Ends the projectile. It stops the active part of Update, starts the end effect, releases
	/// screwed targets and then casts the second skill.
	/// </summary>
	private void EndAction() 
	{
        m_bEndActionStart = true;
		m_bLife = false;
		// Only entry 0 of projectTileInfo supplies the end effect, whatever m_iHitIndex is. The
		// name NONE means there is no end effect.
		string strTrapType = m_skillInfo.projectTileInfo [0].endName;
		if(strTrapType.Equals("NONE") == false)
		{
			// The effect is turned off, placed at the projectile facing the cast direction, and
			// turned on again, so it shows afresh at the end point. It is also registered as
			// playing on the caster's effect manager.
			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_EffPrefab.SetActive (false);
			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_EffPrefab.transform.position = this.transform.position;
			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_EffPrefab.transform.rotation = Quaternion.LookRotation (m_forward);

			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_EffPrefab.SetActive (true);
			m_skillInfo.projectTileInfo [0].pTileEndObjList [0].m_bIsPlaying = true;
			m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Add(m_skillInfo.projectTileInfo [0].pTileEndObjList [0]);
		}

		if(InGameManager.instance.m_bOffLine)
		{
			// Offline, each listed target that is still NORMAL and whose front reaction buff is
			// the screw has that buff ended. NPCs among them also have their current action
			// broken.
			for (int i = 0; i < m_dicDragedChar.Count; i++)
			{
				if(m_dicDragedChar[i] != null && m_dicDragedChar[i].m_CharState == CHAR_STATE.NORMAL) 
				{
					BuffData_ReAction buffData = m_dicDragedChar[i].m_BuffController.FindFrontReActionBuff();
					
					if(buffData != null && buffData.m_AffectCode == eAffectCode.eSCREW)
					{	
						m_dicDragedChar[i].m_BuffController.BuffEnd(buffData);
						NpcActionController npcController = m_dicDragedChar[i].m_CharAi.GetAIController ();
						if (npcController != null)
							npcController.BreakCurAction (NpcAction.eNPpcActionType.eBEATTACKTED);
					}
					else
					{
						// Targets whose front reaction is no longer the screw get neither the
						// ending nor the airborne reaction.
						continue;
					}
					// The airborne reaction replaces the ended screw and is added with
					// m_bDontprevent set.
					BuffData attackReAction = BuffController.CreateAttackReActionFactory(m_charObject, m_dicDragedChar[i].m_BuffController, eAffectCode.eAIRBORNE_N, 1);
					attackReAction.m_bDontprevent = true;
					m_dicDragedChar[i].m_BuffController.AddBuff(attackReAction);
				}
			}
		}

		// Online, only a caster with charUniqID 0 gathers the same still-screwed targets.
		if(!InGameManager.instance.m_bOffLine &&  m_charObject.charUniqID == 0)
		{
			List<CharacterBase> dicDragedChar = new List<CharacterBase>();

			for (int i = 0; i < m_dicDragedChar.Count; i++)
			{
				if(m_dicDragedChar[i] != null && m_dicDragedChar[i].m_CharState == CHAR_STATE.NORMAL) 
				{					
					BuffData_ReAction buffData = m_dicDragedChar[i].m_BuffController.FindFrontReActionBuff();
					if(buffData != null && buffData.m_AffectCode == eAffectCode.eSCREW)
					{
						dicDragedChar.Add (m_dicDragedChar[i]);
					}
					else
					{
						continue;
					}
				}
			}

			// One request carries all of them, with skill code 0 and the airborne affect. No
			// request is sent when the list is empty.
			if(dicDragedChar.Count > 0)
				NetworkManager.instance.networkSender.SendPcActiveSkillReq(m_charObject.m_IngameObjectID, 0,  false, m_charObject.m_MyObj.transform.position, m_charObject.m_MyObj.transform.forward, Vector3.zero , dicDragedChar, 0, (int)eAffectCode.eAIRBORNE_N );			
		}


        // The second skill is looked up on the caster by id and applied once through Deal, after
        // the release above.
        if (m_SecondSkillIndex != 0)
        {
			Deal( m_charObject.GetAttackInfo( m_SecondSkillIndex ).skillinfo );
        }
	}
	/// <summary>
	/// Applies one tick of a skill, then screws every living target in range that has not been
	/// caught before. Offline, this happens locally through the buff controllers; online, it
	/// happens through hit and screw requests.
	/// </summary>
	private void Deal(SkillDataInfo.SkillInfo p_SkillInfo)
	{
		// 스킬 적용
		if(InGameManager.instance.m_bOffLine)
		{
			if(m_SkillSender != null)
			{
				m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0);
			}
			if(m_SkillSender != null)
			{			
				
				List<CharacterBase> targetsInRange = m_SkillSender.GetTargetsInRange();
				if (targetsInRange != null) 
				{
					
					for (int i = 0; i < targetsInRange.Count; i++) 
					{	
						// isFirst stays true only when the target is not yet in m_dicDragedChar.
						bool isFirst = true;

						if(targetsInRange[i].m_CharState == CHAR_STATE.DEATH)
							continue;

						for (int s = 0; s < m_dicDragedChar.Count; s++)
						{
							if(m_dicDragedChar[s] == targetsInRange[i])
							{
								isFirst = false;
								break;
							}
						}
						
						if(isFirst)
						{
							m_dicDragedChar.Add(targetsInRange[i]);
							BuffData buffObj = BuffController.CreateAttackReActionFactory(m_charObject, targetsInRange[i].m_BuffController, eAffectCode.eSCREW, 0);
							// Movement is set up only when the buff takes. The target is listed
							// either way, so a failed buff is not retried.
							if (targetsInRange[i].m_BuffController.AddBuff(buffObj) == BuffController.eBuffResult.eSUCCESS)
							{
								targetsInRange[i].m_ScrewMove.m_CenterPos      =  m_targetPosition;
								// This gives a horizontal unit direction from the target toward
								// the centre. The y component is zeroed before normalizing so that
								// a height difference does not tilt it.
								targetsInRange[i].m_ScrewMove.m_Dir            =  m_targetPosition - targetsInRange[i].m_MyObj.position;
								targetsInRange[i].m_ScrewMove.m_Dir.y          =  0;
								targetsInRange[i].m_ScrewMove.m_Dir.Normalize();
								targetsInRange[i].m_ScrewMove.m_Speed          =  m_fDragSpeed;
								targetsInRange[i].m_ScrewMove.m_fScrewTime   = 0;
								targetsInRange[i].m_ScrewMove.m_fScrewIntervalTime   = m_fIntervalTimeTime;
								// This is the lifetime left now, not the full lifetime. For
								// example, with a 5 s lifetime, a target caught 2 s in gets about
								// 3 s.
								targetsInRange[i].m_ScrewMove.m_fScrewTotlaTime   = m_fTotalPlayTime;
								targetsInRange[i].m_ScrewMove.m_fShakeRadius = m_fDestRadius;
							}
						}
						
					}
				}
			}
		}
		else if(!InGameManager.instance.m_bOffLine &&  m_charObject.charUniqID == 0)
		{
			// Holds every living target hit this tick, for the hit request below.
			List<CharacterBase> dicDragedChar = new List<CharacterBase>();
			
			m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0, true);
			
			if(m_SkillSender != null)
			{			
				List<CharacterBase> targetsInRange = m_SkillSender.GetTargetsInRange();
				if (targetsInRange != null) 
				{
					for (int i = 0; i < targetsInRange.Count; i++) 
					{	
						bool isFirst = true;
						if(targetsInRange[i].m_CharState == CHAR_STATE.DEATH)
							continue;
						else
							dicDragedChar.Add(targetsInRange[i]);

						for (int s = 0; s < m_dicDragedChar.Count; s++)
						{
							if(m_dicDragedChar[s] == targetsInRange[i])
							{
								isFirst = false;
								break;
							}
						}
						
						if(isFirst)
						{
							m_dicDragedChar.Add(targetsInRange[i]);
							// The target is already listed, so a resisted target is not rolled
							// again on later ticks.
							int buffResist = 0;
							
							if ( targetsInRange[i].m_CharAi.m_eType == eAIType.ePC )
							{
								// A PC's resist comes from PlayerManager, looked up by charUniqID.
								PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[targetsInRange[i].charUniqID];
								buffResist = playerInfo.factorInfo.resist_Disable;
								
								// Random.Range with int bounds gives 0 to 100 inclusive, and the
								// screw is skipped when the roll is at or below the resist. Resist
								// 30 skips 31 of the 101 outcomes; resist 0 still skips on a roll
								// of 0.
								if( UnityEngine.Random.Range( 0, 101 ) <= buffResist ) continue;
							}
							else
							{
								buffResist = (int)targetsInRange[i].m_CharAi.GetNpcProp().DeBuffResist;
								// Besides failing the roll, destroyable objects are never screwed.
								if( ( UnityEngine.Random.Range( 0, 101 ) <= buffResist ) || targetsInRange[i].m_CharAi.GetNpcProp().Npc_Type == eNPC_TYPE.eDESTROYABLE_OBJ) continue;
							}

							// The screw is sent for this newly caught target alone. The centre is
							// sent as integers in thousandths of a unit, e.g. x = 12.3456 is sent
							// as 12345.
							NetworkManager.instance.networkSender.SendPcActiveSkillReq(m_charObject.m_IngameObjectID, m_skillInfo.skill_Code,  false, m_charObject.m_MyObj.transform.position, m_charObject.m_MyObj.transform.forward, this.transform.position , new List<CharacterBase>() { targetsInRange[i] }, 0, (int)eAffectCode.eSCREW, (int)(m_targetPosition.x * 1000), (int)(m_targetPosition.z * 1000) );

						}
					}

					// Sent once for the tick, carrying every living target in range, and not at
					// all when none is left.
					if(dicDragedChar.Count > 0)
						NetworkManager.instance.networkSender.SendPcActiveSkillReq(m_charObject.m_IngameObjectID, p_SkillInfo.skill_Code,  false, m_charObject.m_MyObj.transform.position, m_charObject.m_MyObj.transform.forward, this.transform.position , dicDragedChar, 0, (int)eAffectCode.eNONE );
				}
			}
		}
	}

	/// <summary>
	/// Returns a fresh array with the same ids as AdditiveSkill, in order; an empty array gives an
	/// empty result.
	/// </summary>
	public static int[] GetAttackInfoID(SkillDataInfo.ProjectTileInfo p_ProjectTileInfo)
	{
		int[] aryAttackInfoID = new int[p_ProjectTileInfo.AdditiveSkill.Length];

		for(int i = 0; i < p_ProjectTileInfo.AdditiveSkill.Length; ++i)
		{
			aryAttackInfoID[i] = p_ProjectTileInfo.AdditiveSkill[i];
		}

		return aryAttackInfoID;
	}

	/// <summary>
	/// Clears the caught list and releases the held references when the component is destroyed.
	/// </summary>
	protected override void Destroy ()
	{				
		SafeClear(m_dicDragedChar);
		SafeRelease(m_skillInfo);
		SafeRelease(m_goTarget);
		SafeRelease(m_charObject);
		SafeRelease(m_SkillSender);
	}
}
