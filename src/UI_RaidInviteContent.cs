/*
 * Drives one row of the raid invite list. Init fills the name, level and class icon, and wires the
 * row's button to StartInviate. That method starts the row's cooldown, sends the invite request
 * and records the friend with Time.time in the static UI_RaidInvite.m_InviateFriend list, which
 * every row shares. The cooldown coroutine disables the button, counts m_fTime down once per
 * second, then restores the label and re-enables the button.
 */
using UnityEngine;
using System.Collections;
using blame_messages;

public class UI_RaidInviteContent : MonoBehaviour 
{
	public int Stage
	{
		get; private set;
	}
	float m_fTime;
	UIButton m_InviateBtn;
	UILabel m_BtnText;

	public void Init(string p_strName, int p_iLV, int p_iClass, float p_fTime)
	{
		UILabel _lbName = transform.Find( "Lb_Name" ).GetComponent<UILabel>();
		_lbName.text = p_strName;
		UILabel _lbLv = transform.Find( "Lb_Lv" ).GetComponent<UILabel>();
		_lbLv.text = "Lv " + p_iLV;
		UISprite _spJob = transform.Find( "Sp_Job" ).GetComponent<UISprite>();
		_spJob.spriteName = GetCharacterIcon(p_iClass);

		m_InviateBtn = transform.Find( "Bt_Friend" ).GetComponent<UIButton>();
		m_BtnText = transform.Find( "Bt_Friend/Lb_Text" ).GetComponent<UILabel>();
		EventDelegate.Set( m_InviateBtn.onClick, delegate() 
		                                   {
												StartInviate(p_fTime,p_strName);
		                                   });
    }

	string GetCharacterIcon(int p_iClass)
	{
		switch((CharacterClass)p_iClass)
		{
		case CharacterClass.eWarrior:
			return "ico_worrior_S";
		case CharacterClass.eArcher:
			return "eArcher";
		case CharacterClass.eWizard:
			return "ico_magician_S";
		// Any class value outside the three cases gives an empty sprite name.
		default:
			return string.Empty;
		}
	}
	void OnDestroy()
	{
		// Stops a running countdown so it no longer updates this row's widgets.
		StopAllCoroutines ();
	}
	#region CoolTime
	void StartInviate( float p_fCoolTime, string p_strFriend )
	{
		StartCoolTime ( p_fCoolTime );
		NetworkManager.instance.networkSender.SendInviteRaidReq(p_strFriend);

		// A friend enters the shared list only once, so a later invite to the same name keeps the
		// first recorded time.
		bool bHave = false;
		for( int iLoop = 0 ; iLoop < UI_RaidInvite.m_InviateFriend.Count ; ++iLoop )
		{
			if( UI_RaidInvite.m_InviateFriend[iLoop].Key.Equals( p_strFriend ) )
			{
				bHave = true;
				break;
			}
		}
		
		if( false == bHave )
		{
			UI_RaidInvite.m_InviateFriend.Add(  new System.Collections.Generic.KeyValuePair<string, float>(p_strFriend, Time.time ) );
		}
	}

	public void StartCoolTime(float p_fCoolTime)
	{
		m_fTime = p_fCoolTime;
		StartCoroutine(InviteCoolTimeProcess());
	}
	
	IEnumerator InviteCoolTimeProcess()
	{
		m_InviateBtn.isEnabled = false;
		while (m_fTime > 0)
		{
			// The cast and integer division drop the fraction. A cooldown of 2.5 shows 2, then 1,
			// then 0, and the loop ends at -0.5.
			m_BtnText.text = string.Format("{0}초",(int)(m_fTime*1000)/1000);
			--m_fTime;
			
			yield return new WaitForSeconds(1.0f);
		}
		
		m_BtnText.text = "초 대";
		m_InviateBtn.isEnabled = true;
	}
	#endregion
}
