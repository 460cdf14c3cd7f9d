/*
 * Drives one ray of a fan-shaped skill projectile. Init aims the ray along the caster's facing,
 * rotates it into its slot in the fan and, for index 0, starts the effects of the other rays.
 * Update then moves it in a straight line toward the computed target each frame. IsHit sweeps the
 * segment travelled since the last frame against hostile characters, and EndAction runs on a hit
 * or once the target is passed, dealing the main skill and any additive skill through Deal and
 * starting the end effect. Once life reaches zero, Update only counts down DestroyTime and then
 * shuts down the travel effect; Init must run before the first Update, because every other method
 * reads the fields it sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProjectileFreezingBlaze : ObteVex.MelveLin
{
    // 기본값.
    private int m_SecondSkillIndex = 3357;

    /// <summary>
    /// Angle in degrees between neighbouring rays; Init replaces it with Options[0] of the
    /// projectile entry.
    /// </summary>
    float m_fProjecTileAngle = 20.0f;

    Vector3 m_targetPosition = Vector3.zero;
    /// <summary>
    /// Position from the previous frame. With m_CurPosition it forms the segment that IsHit tests
    /// and the pair of points that IsReachedTarget compares.
    /// </summary>
    Vector3 m_prePosition = Vector3.zero;
    Vector3 m_CurPosition = Vector3.zero;
    Vector3 m_forward = Vector3.zero;

    // 가지고 있는 라이프.
    int m_iLife = 1;
    
    SkillDataInfo.SkillInfo m_skillInfo;

    GameObject m_goTarget;
    CharacterBase m_charObject;
    int m_iHitIndex;

    float m_fMaxHeight;
    float m_fTotalPlayTime;
    float m_fPlayTime;
    /// <summary>
    /// Index into pTileObjList of the travel effect this projectile drives; Update uses it to
    /// switch that effect off.
    /// </summary>
    int m_iObjListIdx;


    bool m_bEndActionStart;
    /// <summary>
    /// Seconds the travel effect stays on after EndAction; Update counts it down.
    /// </summary>
    float m_DestroyTime;
    /// <summary>
    /// Projectile half-width, added to each character's radius in the sideways distance test in
    /// IsHit.
    /// </summary>
    float m_fRadius;

    SkillSender m_SkillSender;

    /// <summary>
    /// p_iIndex selects both the projectTileInfo entry and this ray's slot in the fan, p_ObjIdx
    /// selects the effect object, and p_fRadius is the hit width.
    /// </summary>
    public void Init(CharacterBase charObject, SkillDataInfo.SkillInfo skillInfo, int p_iIndex, int p_ObjIdx, float p_fRadius)
    {
        m_skillInfo = skillInfo;
        m_charObject = charObject;
        m_iHitIndex = p_iIndex;

        m_fRadius = p_fRadius;

        // 프리징 블레이즈는 추가 스킬이 하나만 들어간다.
        m_SecondSkillIndex = skillInfo.projectTileInfo[p_iIndex].AdditiveSkill[0];
        m_fProjecTileAngle = skillInfo.projectTileInfo[p_iIndex].Options[0];

        m_iObjListIdx = p_ObjIdx;

        m_bEndActionStart = false;
        m_DestroyTime = m_skillInfo.projectTileInfo[m_iHitIndex].DestroyTime;

        // This first target is skill_Dist plus the caster radius ahead along the caster's facing,
        // measured from the spawn position. It only supplies the direction before the fan rotation
        // below.
        m_targetPosition = charObject.m_MyObj.transform.forward * skillInfo.skill_Dist + charObject.m_MyObj.transform.forward * charObject.GetRadius() + transform.position;

        // Takes the caster's XZ at the projectile's height, so the starting direction lies flat
        // along the caster-to-target line.
        m_prePosition = new Vector3(charObject.m_MyObj.transform.position.x, transform.position.y, charObject.m_MyObj.transform.position.z);
        m_CurPosition = transform.position;

        m_forward = (m_targetPosition - m_prePosition).normalized;

        float fDist = Vector3.Distance(m_targetPosition, m_CurPosition);

        // Flight time is distance divided by speed: 10 units at 20 units per second gives 0.5
        // seconds. Results below float.Epsilon are clamped to 0.
        m_fTotalPlayTime = fDist / m_skillInfo.projectile_Speed[m_iHitIndex];
        if (m_fTotalPlayTime < float.Epsilon)
        {
            m_fTotalPlayTime = 0.0f;
        }

        m_SkillSender = gameObject.GetComponent<SkillSender>();

        float fTargetAngle;
        // 추가 광선을 생성해야 하면 각도를 구해야 한다.
        if (skillInfo.projectile_Effect.Count > 1)
        {
            // Centres the fan on the facing direction. With 3 effects and 20 degrees, the span is
            // 40, the start is -20, and indices 0, 1 and 2 turn by -20, 0 and +20 degrees.
            fTargetAngle = (skillInfo.projectile_Effect.Count - 1) * m_fProjecTileAngle;
            fTargetAngle = -fTargetAngle * 0.5f;
            m_forward = Quaternion.Euler(0, fTargetAngle + p_iIndex * m_fProjecTileAngle, 0) * m_forward;
        }

        // 구해진 forward로 타겟 위치 설정이 갱신됨.
        m_targetPosition = m_forward * skillInfo.skill_Dist + m_forward * charObject.GetRadius() + transform.position;

        // 위치를 구한 다음, 구해진 위치에 효과를 발동 해 본다.
        if (p_iIndex == 0 && skillInfo.projectile_Effect.Count > 1)
        {
            // Only the ray with index 0 starts the effects of the remaining rays, so they are
            // triggered once per cast, for indices 1 through Count - 1.
            for (int i = 1; i < skillInfo.projectile_Effect.Count; i++)
            {
                // Logs when the caster's current and used skill indices differ; the effect call
                // below runs either way.
                if(charObject.m_currSkillIndex != charObject.m_UseSkillIndex)
                {
                    Debug.Log("skillInfo.skill_Code   === " + skillInfo.skill_Code + " ,,,,,   i == " + i);
                    Debug.Log("charObject.m_currSkillIndex   === " + charObject.m_currSkillIndex + " ,,,,,   i == " + i);
                    Debug.Log("charObject.m_UseSkillIndex   === " + charObject.m_UseSkillIndex + " ,,,,,   i == " + i);
                }
                    charObject.m_EffectSkillManager.FX_PlayProjectile(charObject, i);
            }
        }

        m_iLife = 1;

        // 예외 타겟들 삭제.
        m_SkillSender.ClearExceptionTarget();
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
                // matches this effect's name is removed, not just one.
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

        // A spent projectile stops moving and testing hits.
        if (m_iLife <= 0)
        {
            return;
        }

        if (m_skillInfo != null && m_charObject != null)
        {
            // Only non-tracing skills move. With any other target_Chase value the projectile stays
            // where it was spawned.
            if (m_skillInfo.target_Chase == (int)eTargetChase.eNONETRACE)
            {
                GoToTarget(m_targetPosition);

                // A hit already ends the projectile inside IsHit, so the reach test only applies
                // when nothing was hit this frame.
                if (IsHit() == false)
                {
                    if (IsReachedTarget())
                    {
                        EndAction();
                    }
                }
                // Saved after the tests, so the next frame's segment starts where this one ended.
                m_prePosition = m_CurPosition;
            }
        }
        

    }


    // 포지션을 타겟으로 이동 시킴.
    void GoToTarget(Vector3 targetPosition)
    {
        // The direction is recomputed every frame from the current position to the target.
        m_forward = (targetPosition - m_CurPosition).normalized;
        m_CurPosition += m_forward * (m_skillInfo.projectile_Speed[m_iHitIndex] * Time.deltaTime);
        transform.position = m_CurPosition;

        if (m_fMaxHeight != 0.0f)
        {
            m_fPlayTime += Time.deltaTime;
            float t = m_fPlayTime / m_fTotalPlayTime;
            if(t > 1.0f)
            {
                t = 1.0f;
            }
            float sin = UtilManager.instance.m_SinTable[(int)(Mathf.Rad2Deg * (t * 3.14f))];
            transform.position += Vector3.up * m_fMaxHeight * sin;
        }

        // Faces the projectile along its travel direction.
        transform.LookAt(m_CurPosition + m_forward);
    }

    bool IsReachedTarget()
    {
        // Both vectors point at the target, one from the previous position and one from the
        // current position. Their dot product becomes zero or negative once the projectile reaches
        // or passes the target: with the target at x=10, previous 9 and current 11, it is 1 times
        // -1 = -1.
        Vector3 vec1 = m_targetPosition - m_prePosition;
        Vector3 vec2 = m_targetPosition - m_CurPosition;
        if (Vector3.Dot(vec1, vec2) <= 0.0f)
        {
            return true;
        }
        return false;
    }

    bool IsHit()
    {
        // 범위 타입 일때는 사용 안함.
        if (m_skillInfo.target_Type == eTargetType.eAREA)
        {
            return false;
        }

        // Works in the XZ plane only, testing the segment travelled this frame, from m_prePosition
        // to m_CurPosition, against each living hostile character.
        List<CharacterBase> charList = m_charObject.m_skSender.GetAllTargets(m_charObject, eTargetState.eHOSTILE);
        List<CharacterBase> crashCharList = new List<CharacterBase>();
        Vector2 PrePosition = new Vector2(m_prePosition.x, m_prePosition.z);

        for (int i = 0; i < charList.Count; ++i)
        {
            if (charList[i].m_CharState == CHAR_STATE.DEATH)
            {
                continue;
            }

            Transform charTrans = charList[i].transform;
            Vector2 CharPosition = new Vector2(charTrans.position.x, charTrans.position.z);
            Vector2 CurPosition = new Vector2(m_CurPosition.x, m_CurPosition.z);
            float fLineDist = Vector2.Distance(PrePosition, CharPosition);
            Vector2 ToCharDir = CharPosition - PrePosition;
            CurPosition -= PrePosition;
            float fToCurPosDist = CurPosition.magnitude;
            float fDot = Vector2.Dot(ToCharDir, CurPosition);
            float fTotalRadius = m_skillInfo.projectTileInfo[m_iHitIndex].effScale + charList[i].GetRadius();

            // fDot > 0 keeps characters ahead of the segment start. The second term is a coarse
            // range check: the distance to the character, less effScale plus its radius, must be
            // shorter than the length moved this frame.
            if (fDot > 0.0f && (fLineDist - fTotalRadius) < fToCurPosDist)
            {
                // Projects the offset to the character onto the segment direction; what remains is
                // the sideways distance. It is compared squared against (character radius +
                // m_fRadius) squared, so radii 0.5 and 1 need a value below 2.25.
                Vector2 vecProject = (fDot / Vector3.Dot(CurPosition, CurPosition)) * CurPosition;
                Vector2 vecPerpendicular = ToCharDir - vecProject;
                float fLineReqSq = charList[i].GetRadius() + m_fRadius;
                fLineReqSq = fLineReqSq * fLineReqSq;
                if (vecPerpendicular.sqrMagnitude < (fLineReqSq))
                {
                    crashCharList.Add(charList[i]);
                }
            }
        }

        // 충돌 나지 않음.
        if (crashCharList.Count == 0)
        {
            return false;
        }


        // 충돌 타겟을 구해야 한다.
        float fMinDist = float.MaxValue;
        int iMinIndex = -1;

        for(int i = 0; i < crashCharList.Count; ++i)
        {
            // Among the characters crossed, the one nearest the caster by squared distance becomes
            // the target.
            float fLengthSq = (crashCharList[i].m_MyObj.transform.position - m_charObject.m_MyObj.transform.position).sqrMagnitude;
            if(fMinDist > fLengthSq)
            {
                fMinDist = fLengthSq;
                iMinIndex = i;
            }
        }

        // With the life of 1 set in Init, a single hit spends the projectile and ends it here.
        m_iLife -= 1;

        // 라이프가 없으면 종료
        if (m_iLife <= 0)
        {
            if (iMinIndex >= 0)
            {
                m_goTarget = crashCharList[iMinIndex].gameObject;
            }
            EndAction();
        }
        else
        {
            if (m_SkillSender != null)
            {
                m_SkillSender.DoSkill(m_charObject, m_goTarget, m_skillInfo, 0, false);
            }
        }
        // Returning true tells Update that a hit was handled, so the reach test is skipped.
        return true;
    }

    /// <summary>
    /// Deals the main skill, then the additive skill, marks the end countdown, and places the end
    /// effect at the current position facing the travel direction. Setting life to 0 stops further
    /// movement.
    /// </summary>
    void EndAction()
    {
        // 기본 공격수치 계산
        Deal(m_skillInfo, m_iHitIndex);

        // 추가 스킬이 있으면 적용한다. 기본 스킬 인덱스는 0 이다.
        // 그 외에 인덱스는 추가 스킬이다.
        if (m_SecondSkillIndex != 0)
        {
            // The additive skill is looked up on the caster by its id and dealt with hit index 0.
            Deal(m_charObject.GetAttackInfo(m_SecondSkillIndex).skillinfo, 0);
        }

        m_bEndActionStart = true;
        string sEnd = m_skillInfo.projectTileInfo[m_iHitIndex].endName;

        if (sEnd.Equals("NONE") == false)
        {
            // Uses the first end-effect object of the entry, whatever p_ObjIdx was given to Init.
            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[0].m_EffPrefab.SetActive(false);

            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[0].m_EffPrefab.transform.position = transform.position;
            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[0].m_EffPrefab.transform.rotation = Quaternion.LookRotation(m_forward);

            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[0].m_EffPrefab.SetActive(true);

            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[0].m_bIsPlaying = true;

            m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Add(m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[0]);
        }

        m_iLife = 0;
    }

    /// <summary>
    /// Offline, the skill is applied through SkillSender. Online, it is applied only when the
    /// caster's charUniqID is 0, followed by an attack request that lists the targets SkillSender
    /// reports in range. Area skills are aimed at the projectile's current position; other skills
    /// at m_goTarget.
    /// </summary>
    void Deal(SkillDataInfo.SkillInfo p_SkillInfo, int p_iHitIndex)
    {
        if (InGameManager.instance.m_bOffLine)
        {
            if (m_SkillSender != null)
            {
                if (p_SkillInfo.target_Type != eTargetType.eAREA)
                {
                    m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, p_iHitIndex, false);
                }
                else
                {
                    m_charObject.attackPosition = transform.position;
                    m_SkillSender.DoSkill(m_charObject, m_charObject.attackPosition, p_SkillInfo, p_iHitIndex, false);
                }
            }
        }
        else
        {
            if (InGameManager.instance.m_bOffLine == false && m_charObject.charUniqID == 0)
            {
                List<CharacterBase> charList = new List<CharacterBase>();

                if (p_SkillInfo.target_Type != eTargetType.eAREA)
                {
                    // Online single-target calls pass hit index 0 rather than p_iHitIndex.
                    m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0, true);
                }
                else
                {
                    m_charObject.attackPosition = transform.position;
                    m_SkillSender.DoSkill(m_charObject, m_charObject.attackPosition, p_SkillInfo, p_iHitIndex, true);
                }

                List<CharacterBase> targets = m_SkillSender.GetTargetsInRange();
                if (targets != null)
                {
                    charList.AddRange(targets);
                }

                // The request carries the caster's position, facing and used skill index, not the
                // projectile's position.
                NetworkManager.instance.networkSender.SendPcAttackReq(
                    m_charObject.m_IngameObjectID,
                    m_charObject.m_UseSkillIndex,
                    false,
                    m_charObject.m_MyObj.transform.position,
                    m_charObject.m_MyObj.transform.forward,
                    charList,
                    0,
                    (byte)m_charObject.m_charController.m_AtkComboTree
                    );
            }
        }
    }


    /// <summary>
    /// Returns a new array holding the same ids as AdditiveSkill, so callers can change it without
    /// touching the skill data. An empty AdditiveSkill gives an empty array.
    /// </summary>
    public static int[] GetAttackInfoID(SkillDataInfo.ProjectTileInfo p_ProjectTileInfo)
    {
        int[] ret = new int[p_ProjectTileInfo.AdditiveSkill.Length];
        for (int i = 0; i < p_ProjectTileInfo.AdditiveSkill.Length; i++)
        {
            ret[i] = p_ProjectTileInfo.AdditiveSkill[i];
        }
        return ret;
    }

    protected override void Destroy()
    {
        SafeRelease(m_skillInfo);
        SafeRelease(m_goTarget);
        SafeRelease(m_charObject);
        SafeRelease(m_SkillSender);
    }
}
