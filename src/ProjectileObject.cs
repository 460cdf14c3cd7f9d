/*
 * Moves one skill projectile from its spawn point toward a target position, tests each frame's
 * travelled segment against hostile characters, and applies the skill on hits. Init picks the
 * target: a traced attack target, the caster's current attack target, or the caster's facing. It
 * then snaps area targets onto the navmesh and sets the life that decides how many hits the
 * projectile survives. Update advances it through GoToTarget and calls IsHit along the way; on
 * reaching the target it deals area skills there or ends the flight through EndAction. Deal
 * applies the skill locally and, online, also sends an active-skill request, and after EndAction,
 * Update counts down DestroyTime and switches the travel effect off.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProjectileObject : ObteVex.MelveLin
{
    // 가지고 있는 라이프.
    int m_iLife = 1;
    Vector3 m_targetPosition = Vector3.zero;
    Vector3 m_prePosition = Vector3.zero;
    Vector3 m_CurPosition = Vector3.zero;
    Vector3 m_forward = Vector3.zero;

    SkillDataInfo.SkillInfo m_skillInfo;

    /// <summary>
    /// The single target Deal uses when no target list is given. IsHit replaces it with the nearest
    /// character crossed.
    /// </summary>
    GameObject m_goTarget;
    CharacterBase m_charObject;
    int m_iHitIndex;
    /// <summary>
    /// Arc height; zero means a flat path.
    /// </summary>
    float m_fMaxHeight;
    /// <summary>
    /// Flight time, used to turn elapsed play time into arc progress.
    /// </summary>
    float m_fTotalPlayTime;
    float m_fPlayTime;
    int m_iObjListIdx;
    bool m_bEndActionStart;
    float m_DestroyTime;
    float m_fRadius;
    SkillSender m_SkillSender;

    /// <summary>
    /// p_fHeight asks for an arc peak and p_fRadius sets the hit half-width. goTarget is stored as
    /// given, even when tracing picks another object below.
    /// </summary>
    public void Init(CharacterBase charObject, SkillDataInfo.SkillInfo skillInfo, int p_iIndex, int p_ObjIdx, GameObject goTarget, float p_fHeight, float p_fRadius)
    {
        m_skillInfo = skillInfo;
        m_goTarget = goTarget;
        m_charObject = charObject;
        m_iHitIndex = p_iIndex;

        m_fRadius = p_fRadius;

        m_iObjListIdx = p_ObjIdx;

        m_bEndActionStart = false;
        m_DestroyTime = m_skillInfo.projectTileInfo[m_iHitIndex].DestroyTime;

        bool bChase = false;
        // Tracing applies only when the caster has an attack target that is not the caster itself.
        if (m_skillInfo.target_Chase == (int)eTargetChase.eTRACE && m_charObject != null && m_charObject.attackTarget != null && m_charObject != m_charObject.attackTarget)
        {
            bChase = true;
            // Only the local parameter changes; m_goTarget keeps the object that was passed in.
            goTarget = m_charObject.attackTarget.gameObject;
        }

        if (bChase == false)
        {
            {
                // Idle non-NPC casters aim straight at their attack target; everything else fires
                // along its facing.
                if (m_charObject != null && m_charObject.attackTarget != null &&
                    m_charObject != m_charObject.attackTarget && m_charObject.m_CharState == CHAR_STATE.IDLE &&
                    charObject.m_CharacterType != eCharacter.eNPC
                   )
                {
                    Vector3 pos = m_charObject.attackTarget.m_MyObj.transform.position;
                    // Uses the target's XZ with its height raised by the projectile's offset above
                    // the caster. With the caster at y 0, the projectile at y 1.5 and the target
                    // at y 2, the aim point is at y 3.5.
                    Vector3 attackerPosition = new Vector3(pos.x, (m_charObject.attackTarget.m_MyObj.transform.position.y + (transform.position.y - m_charObject.m_MyObj.transform.position.y)), m_charObject.attackTarget.m_MyObj.transform.position.z);

                    Vector3 vec = attackerPosition - transform.position;
                    Vector3 dir = vec.normalized;
                    // Travels skill_Dist plus the caster radius along that direction, however far
                    // away the target actually is.
                    m_targetPosition = dir * skillInfo.skill_Dist + dir * charObject.GetRadius() + transform.position;
                }
                else
                {
                    m_targetPosition = charObject.m_MyObj.transform.forward * skillInfo.skill_Dist + charObject.m_MyObj.transform.forward * charObject.GetRadius() + transform.position;
                }
            }
        }
        else
        {
            Vector3 pos = goTarget.transform.position;

            float dist = Vector2.Distance(new Vector2(pos.x, goTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));
            // Traced shots keep the caster's facing but stop at the horizontal distance to the
            // traced object: a target 6 units away in XZ puts the end point 6 units ahead.
            m_targetPosition = m_charObject.m_MyObj.transform.forward * dist + transform.position;
        }


        m_prePosition = new Vector3(charObject.m_MyObj.transform.position.x, transform.position.y, charObject.m_MyObj.transform.position.z);
        m_CurPosition = transform.position;

        m_forward = (m_targetPosition - m_prePosition).normalized;

        float fDist = Vector3.Distance(m_targetPosition, m_CurPosition);

        // The arc is dropped when twice the height exceeds the flight distance. Height 3 over 5
        // units gives 6 > 5, so the path is flat.
        if ((p_fHeight * 2.0f) > fDist)
        {
            m_fMaxHeight = 0.0f;
        }
        else
        {
            m_fMaxHeight = p_fHeight;
        }
        m_fPlayTime = 0.0f;

        m_fTotalPlayTime = fDist / m_skillInfo.projectile_Speed[m_iHitIndex];
        if(m_fTotalPlayTime < float.Epsilon)
        {
            m_fTotalPlayTime = 0.0f;
        }



        // Area targets are snapped to the nearest navmesh point within 10 units on all areas; a
        // failed sample keeps the original target.
        if (skillInfo.target_Type == eTargetType.eAREA)
        {
            NavMeshHit hit;
            if (NavMesh.SamplePosition(m_targetPosition, out hit, 10, 255))
            {
                m_targetPosition = hit.position;
            }
        }

        m_SkillSender = gameObject.GetComponent<SkillSender>();

        // Penetrating projectiles get 9999 life and lose one per character crossed; others are
        // spent by their first hit.
        if (m_skillInfo.projectTileInfo[m_iHitIndex].eType == ePROJECTILE_TYPE.ePENETRATION)
        {
            m_iLife = 9999;
        }
        else
        {
            m_iLife = 1;
        }

        // 예외 타겟들 삭제.
        m_SkillSender.ClearExceptionTarget();

        Destroy(m_goTarget, m_fTotalPlayTime);
    }

    void Update()
    {
        // Runs before the life check, so the end countdown continues after the projectile is
        // spent.
        if (m_bEndActionStart)
        {
            m_DestroyTime -= Time.deltaTime;
            if (m_DestroyTime < 0.0f)
            {
                // 비활성화로 만들면 파티클이 나타나지고 하지 않기 때문에 파티클 오브젝트를 비활성화 시켜줌
                m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_EffPrefab.SetActive(false);
                m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_bIsPlaying = false;
                m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_fPlayTime = 0.0f;


                // Walks backwards so RemoveAt does not skip entries. Every entry whose prefab name
                // matches is removed.
                for (int j = m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Count - 1; j >= 0; j--)
                {
                    if (m_charObject.m_EffectSkillManager.m_PlayingEffObjs[j].m_EffPrefab != null)
                    {
                        if (m_charObject.m_EffectSkillManager.m_PlayingEffObjs[j].m_EffPrefab.name.Equals(
                            m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_EffPrefab.name))
                        {
                            m_charObject.m_EffectSkillManager.m_PlayingEffObjs.RemoveAt(j);
                        }
                    }
                }

                m_bEndActionStart = false;
            }
        }

        if (m_iLife <= 0)
        {
            return;
        }

        if (m_skillInfo != null && m_charObject != null)
        {
                // 타겟으로 전진.
                GoToTarget(m_targetPosition);

                // Area skills deal at the end point. If no target object was set, the caster's own
                // object is assigned to m_goTarget before Deal.
                if (IsReachedTarget())
                {
                    if (m_skillInfo.target_Type == eTargetType.eAREA)
                    {
                        if (m_goTarget == null)
                        {
                            m_goTarget = m_charObject.gameObject;
                        }
                        Deal(m_skillInfo, null);
                    }

                    // 관통이 아니며, 목표에 도달했을 경우 이펙트 종료 시킴
                    if (IsHit() == false)
                    {
                        EndAction();
                    }
                }
                else
                {
                    // Mid-flight hit test. Its effect comes through the life count and the
                    // EndAction call inside IsHit.
                    IsHit();
                }

            // Saved after the tests, so the next frame's segment starts where this one ended.
            m_prePosition = m_CurPosition;
        }
    }

    // 포지션을 타겟으로 이동 시킴.
    void GoToTarget(Vector3 targetPosition)
    {
        float fDeltaTime = Time.deltaTime;
        m_forward = (targetPosition - m_CurPosition).normalized;
        m_CurPosition += m_forward * (m_skillInfo.projectile_Speed[m_iHitIndex] * fDeltaTime);
        transform.position = m_CurPosition;

        // Play time accumulates even on flat paths, unlike the arc step below.
        m_fPlayTime += fDeltaTime;

        if (m_fMaxHeight != 0.0f)
        {
            float t = m_fPlayTime / m_fTotalPlayTime;
            if(t > 1.0f)
            {
                t = 1.0f;
            }
            // t runs from 0 to 1 over the flight. t times 3.14 converted to degrees gives an index
            // from 0 to 179 into UtilManager's table; t = 0.5 gives index 89. The value found,
            // times m_fMaxHeight, lifts only the transform, so m_CurPosition stays on the flat
            // line.
            float sin = UtilManager.instance.m_SinTable[(int)(Mathf.Rad2Deg * (t * 3.14f))];
            transform.position += Vector3.up * m_fMaxHeight * sin;
        }

        transform.LookAt(m_CurPosition + m_forward);
    }

    bool IsReachedTarget()
    {
        Vector3 vec1 = m_targetPosition - m_prePosition;
        Vector3 vec2 = m_targetPosition - m_CurPosition;
        if (Vector3.Dot(vec1, vec2) <= 0.0f)
        {
            // Snaps both the tracked and the rendered position onto the target, which also removes
            // any arc lift.
            m_CurPosition = transform.position = m_targetPosition;
            return true;
        }
        return false;
    }

    bool IsHit()
    {
        // 범위 타입 일때는 사용 안함.
        if(m_skillInfo.target_Type == eTargetType.eAREA)
        {
            return false;
        }

        eTargetState eState = eTargetState.eHOSTILE;
        List<CharacterBase> charList = m_charObject.m_skSender.GetAllTargets(m_charObject, eState);
        List<CharacterBase> crashCharList = new List<CharacterBase>();
        Vector2 PrePosition = new Vector2(m_prePosition.x, m_prePosition.z);
        Vector2 CrashPoint = new Vector2(0.0f, 0.0f);
        
        float fMinDist = float.MaxValue;
        int iMinIndex = -1;
        
        // Uses the same XZ segment test as the coarse range and sideways checks below. The nearest
        // candidate is tracked while scanning, measured from the segment start.
        for(int i = 0; i < charList.Count; ++i)
        {
            // 충돌 범위 체크.
            if (charList[i].m_CharState == CHAR_STATE.DEATH)
            {
                continue;
            }


            Transform charTrans = charList[i].transform;
            Vector2 CharPosition = new Vector2(charTrans.position.x, charTrans.position.z);
            Vector2 CurPosition = new Vector2(m_CurPosition.x, m_CurPosition.z);
            float fLineDist = Vector2.Distance(PrePosition, CharPosition);


            #region 법선벡터가 가려는 캐릭터 방향을 가리키게 한다.
            Vector2 ToCharDir = CharPosition - PrePosition;

            // CurPosition 이 법선벡터가 된다.
            CurPosition -= PrePosition;
            float fToCurPosDist = CurPosition.magnitude;
            float fDot = Vector2.Dot(ToCharDir, CurPosition);

            float fTotalRadius = m_skillInfo.projectTileInfo[m_iHitIndex].effScale + charList[i].GetRadius();
            if (fDot > 0.0f &&  (fLineDist - fTotalRadius) < fToCurPosDist)
            {
                Vector2 vecProject = (fDot / Vector3.Dot(CurPosition, CurPosition)) * CurPosition;
                Vector2 vecPerpendicular = ToCharDir - vecProject;
                float fLineReqSq = charList[i].GetRadius() + m_fRadius;

                // 미리 최적화 해 놓는다.
                fLineReqSq = fLineReqSq * fLineReqSq;

                if (vecPerpendicular.sqrMagnitude < (fLineReqSq))
                {
                    crashCharList.Add(charList[i]);

                    if (fMinDist > fLineDist)
                    {
                        fMinDist = fLineDist;
                        iMinIndex = crashCharList.Count - 1;
                        // The point on the travelled line closest to the character, in world XZ.
                        CrashPoint = vecProject + PrePosition;
                    }
                }
            }
            #endregion
        }

        // 충돌 나지 않음.
        if (crashCharList.Count == 0)
        {
            return false;
        }

        // 뚫는다.
        if (m_skillInfo.projectTileInfo[m_iHitIndex].eType == ePROJECTILE_TYPE.ePENETRATION)
        {
            // Each character crossed costs one life, and the whole list is dealt with at once.
            m_iLife -= crashCharList.Count;
        }
        // 뚫지 않고 하나만 충돌 처리를 한다.
        else
        {
            if(iMinIndex >= 0)
            {
                m_goTarget = crashCharList[iMinIndex].gameObject;
                // A null list makes Deal take the single m_goTarget path.
                crashCharList = null;
                // 현재 위치를 충돌 지점으로 변경해준다.
                transform.position = new Vector3(CrashPoint.x, transform.position.y, CrashPoint.y);
                
                m_iLife -= 1;
            }
        }

        Deal(m_skillInfo, crashCharList);

        // 타격 리스트 중 최근 타격된 넘을 예외로 처리.
        if (m_SkillSender != null)
        {
            List<CharacterBase> targetsInRange = m_SkillSender.GetTargetsInRange();
            if (targetsInRange != null && targetsInRange.Count > 0)
            {
                // Only the first target SkillSender reports in range is added as an exception.
                m_SkillSender.AddExceptionTarget(targetsInRange[0]);
            }
        }

        // 라이프가 없으면 종료
        if (m_iLife <= 0)
        {
            EndAction();
        }
        // Returning true marks that a hit was handled, which stops Update's reach branch from
        // calling EndAction that frame.
        return true;
    }


    /// <summary>
    /// Deals no damage. It marks the end countdown, starts the end effect chosen by m_iObjListIdx
    /// at the current position, and sets life to 0.
    /// </summary>
    void EndAction()
    {
        m_bEndActionStart = true;
        string sEnd = m_skillInfo.projectTileInfo[m_iHitIndex].endName;
        if (sEnd.Equals("NONE") == false)
        {
            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[m_iObjListIdx].m_EffPrefab.SetActive(false);

            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[m_iObjListIdx].m_EffPrefab.transform.position = transform.position;
            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[m_iObjListIdx].m_EffPrefab.SetActive(true);


            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[m_iObjListIdx].m_bIsPlaying = true;

            m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Add(m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[m_iObjListIdx]);
        }
        m_iLife = 0;
    }
    
    /// <summary>
    /// A null target list means a single-target call with m_goTarget and hit index 0; a non-null
    /// list is passed to SkillSender whole. Online, the skill is applied only when the caster's
    /// charUniqID is 0, followed by an active-skill request with the targets SkillSender reports in
    /// range.
    /// </summary>
    void Deal(SkillDataInfo.SkillInfo p_SkillInfo, List<CharacterBase> p_Targets)
    {
        if (InGameManager.instance.m_bOffLine)
        {
            if (m_SkillSender != null)
            {
                if (p_Targets == null)
                {
                    m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0, false);
                }
                else
                {
                    m_SkillSender.DoSkill(m_charObject, p_Targets, p_SkillInfo, false);
                }
            }
        }
        else
        {
            if (InGameManager.instance.m_bOffLine == false && m_charObject.charUniqID == 0)
            {
                List<CharacterBase> charList = new List<CharacterBase>();

                if (p_Targets == null)
                {
                    m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0, true);
                }
                else
                {
                    m_SkillSender.DoSkill(m_charObject, p_Targets, p_SkillInfo, true);
                }

                    // 기본 타겟 패킷 구성.
                    List<CharacterBase> targetsBasic = m_SkillSender.GetTargetsInRange();

                if (targetsBasic != null)
                {
                    charList.AddRange(targetsBasic);
                }


                // The request carries the caster's position, facing and used skill index. The
                // remaining fields are fixed zeros and false.
                NetworkManager.instance.networkSender.SendPcActiveSkillReq(
                    m_charObject.m_IngameObjectID,
                    m_charObject.m_UseSkillIndex,
                    false,
                    m_charObject.m_MyObj.transform.position,
                    m_charObject.m_MyObj.transform.forward,
                    Vector3.zero,
                    charList,
                    0,
                    0,
                    0,
                    0.0f
                    );
            }
        }
    }

    protected override void Destroy()
    {
        SafeRelease(m_skillInfo);
        SafeRelease(m_goTarget);
        SafeRelease(m_charObject);
        SafeRelease(m_SkillSender);
    }
}
