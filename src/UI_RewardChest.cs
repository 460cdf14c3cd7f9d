/*
 * Drives the Spine chest animation for the mail popup. SetSpine caches the animation state and
 * subscribes the handlers, and it has to run before SetAnimation. box_pop_up plays once on track
 * 0, and when it completes the handler starts box_opne. Any Spine event fired during box_opne sets
 * the public m_bFinishOpenBox flag, which UI_ReceiveMail polls and clears.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

public class UI_RewardChest : MonoBehaviour
{
	private SkeletonAnimation m_kSkeleotonAnimation;

	private AnimationState m_kAnimationState;

	private string m_CurStateName;

	public bool m_bFinishOpenBox;

	public void SetSpine()
	{
		this.m_bFinishOpenBox = false;
		this.m_kSkeleotonAnimation = base.GetComponent<SkeletonAnimation>();
		this.m_kAnimationState = this.m_kSkeleotonAnimation.state;
		this.m_kAnimationState.Complete += new AnimationState.TrackEntryDelegate(this.OnComplete);
		this.m_kAnimationState.Event += new AnimationState.TrackEntryEventDelegate(this.OnEvent);
	}

	public void SetAnimation(string stateName)
	{
		this.m_CurStateName = stateName;
		this.m_kAnimationState.SetAnimation(0, stateName, false);
	}

	private void OnEvent(TrackEntry trackEntry, Event e)
	{
		if (trackEntry.Animation.Name.Equals("box_opne"))
		{
			this.m_bFinishOpenBox = true;
		}
	}

	private void OnComplete(TrackEntry trackEntry)
	{
		if (trackEntry.Animation.Name.Equals("box_pop_up"))
		{
			this.SetAnimation("box_opne");
		}
	}
}
