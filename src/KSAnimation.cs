using UnityEngine;

/// <summary>
/// 캐릭터 프리팹에 붙는 애니메이션 컴포넌트. 같은 오브젝트(또는 자식)의 Animation으로 클립을 재생한다.
/// DPadMovePlayer는 이것이 붙은 뒤에 이동을 시작한다.
/// </summary>
public class KSAnimation : MonoBehaviour
{
	private Animation m_Animation;
	private string m_strCurClip = string.Empty;

	private Animation anim
	{
		get
		{
			if (m_Animation == null) m_Animation = GetComponentInChildren<Animation>(true);
			return m_Animation;
		}
	}

	//! 지금 클립이 끝났는가 (반복 클립은 끝나지 않는다)
	public bool bEventEnd
	{
		get
		{
			AnimationState state = GetAnimation(m_strCurClip);
			return state == null || state.enabled == false;
		}
	}

	public void PlayAnim(string strClip, float fFadeLength, float fSpeed)
	{
		AnimationState state = GetAnimation(strClip);
		if (state == null) return;
		state.speed = fSpeed;
		anim.CrossFade(strClip, fFadeLength);
		m_strCurClip = strClip;
	}

	public void ReSample()
	{
		if (anim != null) anim.Sample();
	}

	public AnimationState GetAnimation(string strClip)
	{
		return anim != null && !string.IsNullOrEmpty(strClip) ? anim[strClip] : null;
	}

	public AnimationClip GetAnimationClip(string strClip)
	{
		return anim != null ? anim.GetClip(strClip) : null;
	}

	public string GetCurrentClipName()
	{
		return m_strCurClip;
	}
}
