/*
 * Shows the Sp_Impact child while the local player is alive and below 20% HP, and hides it again
 * at 20% or above. The player is looked up in Update until one is found; that frame only stores
 * it.
 */
using UnityEngine;

public class UI_Warning : BaseUIComponent
{
	private	UnityEngine.Transform	m_Effect;
	private	CharacterBase			m_Player;
	
	// Use this for initialization
	void	Start()
	{
		m_Effect = this.gameObject.transform.Find("Sp_Impact");
		m_Player = null;
	}
	
	// Update is called once per frame
	void 	Update ()
	{
		if( m_Player == null )
		{
			m_Player = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase;
		}
		else if( m_Player.m_CharState == CHAR_STATE.ALIVE && m_Effect != null )
		{
			if( m_Effect.gameObject.activeSelf == true )
			{
				// Switches only when the ratio crosses 0.2: at 150/1000 = 0.15 the effect turns
				// on, and it stays on until the ratio reaches 0.2 or more.
				if( m_Player.damageCalculationData.fCURRENT_HIT_POINT/m_Player.damageCalculationData.fMAX_HIT_POINT >= 0.2f )
					m_Effect.gameObject.SetActive(false);
			}
			else
			{
				if( m_Player.damageCalculationData.fCURRENT_HIT_POINT/m_Player.damageCalculationData.fMAX_HIT_POINT < 0.2f )
					m_Effect.gameObject.SetActive(true);
			}
		}
	}
}
