/*
 * Spawns skill body, buff and projectile effects for a character and tracks each spawned copy
 * until it expires or is stopped. FX_BUFF instantiates the prefabs of an effect entry under the
 * target bone and wraps each copy in a new EffObjInfo. It starts the copy's particle system and
 * records it in m_PlayingEffObjs, and with its effect ID in m_dicEffectID. The play methods pick
 * entries from the character's current skill. Projectiles go to ProjectileFactory and are not
 * tracked. Update ages the tracked copies, and it and the stop methods remove them through
 * RemoveAt, which keeps both collections in step and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 캐릭터에 붙는 이펙트 재생기. 스킬 몸/버프/투사체 이펙트를 만들고, 재생 중인 이펙트를 효과 번호별로 기억해
/// 수명이 다하거나 StopPlayingEffect 로 멈추면 지웁니다.
/// </summary>
public class EffectSkillManager : MonoBehaviour
{
    public List<SkillDataInfo.EffObjInfo> m_PlayingEffObjs = new List<SkillDataInfo.EffObjInfo>();
    /// <summary>
    /// Keys are the tracked EffObjInfo wrappers, not the source entries. One effect ID can map from
    /// several wrappers, one per spawned prefab.
    /// </summary>
    private Dictionary<SkillDataInfo.EffObjInfo, int> m_dicEffectID = new Dictionary<SkillDataInfo.EffObjInfo, int>();

    public bool IsPlayingSameEffect(int nEffectID)
    {
        // ContainsValue scans every tracked copy, so the cost grows with the number of playing
        // effects.
        return m_dicEffectID.ContainsValue(nEffectID);
    }

    public void FX_BUFF(CharacterBase kChar, int nEffectID, float fTime, bool bLoop)
    {
        SkillDataInfo.EffectResInfo kInfo = SkillDataManager.instance.GetEffectResInfoByEffID(nEffectID);
        if (kInfo != null)
            FX_BUFF(kChar, kInfo, fTime, bLoop, false);
    }

    // 같은 번호의 이펙트가 이미 재생 중이면 bOverlap 일 때만 하나 더 만듭니다.
    public void FX_BUFF(CharacterBase kChar, SkillDataInfo.EffectResInfo kInfo, float fTime, bool bLoop, bool bOverlap = false)
    {
        if (kChar == null || kInfo == null || kInfo.m_EffObjList == null)
            return;
        int nEffectID = (int)kInfo.unEffectID;
        // The first copy of an ID blocks later buffs with that ID until all its copies are
        // removed. The body-effect paths pass bOverlap true and always spawn.
        if (!bOverlap && IsPlayingSameEffect(nEffectID))
            return;
        Transform kBone = string.IsNullOrEmpty(kInfo.strEffectTargetPosition) ? kChar.transform : kChar.GetCharEffectBone(kInfo.strEffectTargetPosition);
        for (int i = 0; i < kInfo.m_EffObjList.Count; ++i)
        {
            SkillDataInfo.EffObjInfo kSrc = kInfo.m_EffObjList[i];
            if (kSrc == null || kSrc.m_EffPrefab == null)
                continue;
            GameObject kObj = Instantiate(kSrc.m_EffPrefab);
            kObj.transform.parent = kBone;
            kObj.transform.localPosition = Vector3.zero;
            // A scale of 0 or less counts as 1. A scale of 1.5 gives (1.5, 1.5, 1.5) relative to
            // the bone.
            kObj.transform.localScale = Vector3.one * (kInfo.fEffectScale > 0 ? kInfo.fEffectScale : 1.0f);
            SkillDataInfo.EffObjInfo kPlay = new SkillDataInfo.EffObjInfo();
            // In the tracked wrapper, m_EffPrefab holds the spawned instance, which is what
            // RemoveAt later destroys.
            kPlay.m_EffPrefab = kObj;
            kPlay.m_EffPS = kObj.GetComponent<ParticleSystem>();
            kPlay.SetEffectSkillObjInfo(bLoop, fTime, kSrc.m_fDuration, kSrc.m_EffName);
            kPlay.m_bIsPlaying = true;
            if (kPlay.m_EffPS != null)
                kPlay.m_EffPS.Play();
            m_PlayingEffObjs.Add(kPlay);
            m_dicEffectID[kPlay] = nEffectID;
        }
    }

    // 현재 스킬의 몸 이펙트
    public void FX_Play(CharacterBase kChar)
    {
        CAttackInfo kAttack = kChar.GetAttackInfo(kChar.m_currSkillIndex);
        if (kAttack == null || kAttack.skillinfo.effBodyInfo == null)
            return;
        for (int i = 0; i < kAttack.skillinfo.effBodyInfo.Count; ++i)
            FX_BUFF(kChar, kAttack.skillinfo.effBodyInfo[i], -1.0f, false, true);
    }

    // 애니메이션 이벤트 "이펙트이름" 으로 현재 스킬의 몸 이펙트 중 같은 이름을 재생합니다.
    public void EffectPlayStart(CharacterBase kChar, string strName)
    {
        CAttackInfo kAttack = kChar.GetAttackInfo(kChar.m_currSkillIndex);
        if (kAttack == null || kAttack.skillinfo.effBodyInfo == null)
            return;
        for (int i = 0; i < kAttack.skillinfo.effBodyInfo.Count; ++i)
            if (kAttack.skillinfo.effBodyInfo[i].strEffectName == strName)
                FX_BUFF(kChar, kAttack.skillinfo.effBodyInfo[i], -1.0f, false, true);
    }

    public void SetEffSPAWN(CharacterBase kChar)
    {
        kChar.m_spwanTime = 0.0f;
        if (kChar.m_CharacterDamageEffect != null)
            kChar.m_CharacterDamageEffect.Spawn_RecoveryMaterial();
    }

    // 현재 스킬의 nHitIndex 번째 투사체를 만듭니다.
    public void FX_PlayProjectile(CharacterBase kChar, int nHitIndex)
    {
        CAttackInfo kAttack = kChar.GetAttackInfo(kChar.m_currSkillIndex);
        // An index past the end of the list returns without creating anything.
        if (kAttack == null || kAttack.skillinfo.projectTileInfo == null || kAttack.skillinfo.projectTileInfo.Count <= nHitIndex)
            return;
        SkillDataInfo.ProjectTileInfo kTile = kAttack.skillinfo.projectTileInfo[nHitIndex];
        for (int i = 0; i < kTile.pTileObjList.Count; ++i)
            ProjectileFactory.CreateProjectilet(kTile.pTileObjList[i].m_EffPrefab, kChar, kAttack.skillinfo, nHitIndex, i);
    }

    public void StopPlayingEffect(int nEffectID)
    {
        // The loop runs backwards because RemoveAt shifts the later entries down.
        for (int i = m_PlayingEffObjs.Count - 1; i >= 0; --i)
        {
            int nID;
            if (m_dicEffectID.TryGetValue(m_PlayingEffObjs[i], out nID) && nID == nEffectID)
                RemoveAt(i);
        }
    }

    public void StopAllEffect()
    {
        for (int i = m_PlayingEffObjs.Count - 1; i >= 0; --i)
            RemoveAt(i);
    }

    private void RemoveAt(int nIndex)
    {
        SkillDataInfo.EffObjInfo kPlay = m_PlayingEffObjs[nIndex];
        m_PlayingEffObjs.RemoveAt(nIndex);
        m_dicEffectID.Remove(kPlay);
        if (kPlay.m_EffPrefab != null)
            Destroy(kPlay.m_EffPrefab);
    }

    private void Update()
    {
        for (int i = m_PlayingEffObjs.Count - 1; i >= 0; --i)
        {
            SkillDataInfo.EffObjInfo kPlay = m_PlayingEffObjs[i];
            kPlay.m_fPlayTime += Time.deltaTime;
            // A copy destroyed elsewhere reads as null through Unity's ==, and it is dropped here.
            // Looping copies stay until a stop call removes them.
            if (kPlay.m_EffPrefab == null || (!kPlay.m_bLooping && kPlay.m_fPlayTime >= kPlay.m_fLifeTime))
                RemoveAt(i);
        }
    }
}
