using UnityEngine;

/// <summary>
/// 컷신 배우(캐릭터)에 붙어 컷신 중 애니메이션 이벤트의 이펙트 재생을 캐릭터의 EffectSkillManager 로 넘깁니다.
/// </summary>
public class CinemaSceneEvent : MonoBehaviour
{
    public void EffectPlay(string strName)
    {
        CharacterBase kChar = GetComponent<CharacterBase>();
        if (kChar != null && kChar.m_EffectSkillManager != null)
            kChar.m_EffectSkillManager.EffectPlayStart(kChar, strName);
    }
}
