/*
 * Tracks potion cooldowns during play and reports them to the server. Initialize caches the
 * network sender and InGameManager and stamps the current time. OnLoad must run before the other
 * calls because it fills the shared potion dictionary and marks which potions are valid for the
 * current game mode. Each Update adds the real time since the previous call to every running
 * cooldown potion and finishes any that have reached their cool time. Finishing resets the
 * potion's times and sends a finish request.
 */
using UnityEngine;
using System.Collections.Generic;
using syraVex;
using blame_messages;

public class PotionCoolDownTimer
{

	private DsLocalMachine m_kNetworkSender;
	private InGameManager m_kInGameManager;
	/// <summary>
	/// Tick stamp of the last Update; it is refreshed even when blocked, so paused time is never
	/// counted.
	/// </summary>
	private System.Int64 m_lRealTime;

	private bool m_bBlock = false;
	private Dictionary<int, PotionData> m_dicPotionData;
	
	public PotionCoolDownTimer(){}

	public void Initialize()
	{
		NetworkManager kNetworkManager 	= NetworkManager.instance;
		
		m_kNetworkSender	= kNetworkManager.networkSender;
		m_kInGameManager	= InGameManager.instance;
		
		m_lRealTime 		= System.DateTime.Now.Ticks;
	}

	public void OnLoad()
	{
		m_dicPotionData	= UI_Menu.GetUserPotionData();

		SceneManager.eGAMEMODE eCurGamemode	= SceneManager.instance.GetCurGameMode();
		switch(eCurGamemode)
		{
		case SceneManager.eGAMEMODE.eMODE_BOSS :
			InvalidPotion( PotionData.ePOTION_KIND.GAME_SPEED );
			break;
		default:
			ValidAllPotion();
			break;
		}

		if(m_kInGameManager.m_uiPotionButtons == null)
		{
			return;
		}

		PotionData kPotionData	= null;
		foreach(KeyValuePair<int, PotionData> itData in m_dicPotionData)
		{
			kPotionData	= itData.Value;
			if(kPotionData.PotionKind != PotionData.ePOTION_KIND.HEAL
				&& kPotionData.PotionKind != PotionData.ePOTION_KIND.ATTACK
				&& kPotionData.PotionKind != PotionData.ePOTION_KIND.GAME_SPEED)
			{
				continue;
			}

			int nPotionCode	= (int)kPotionData.PotionCode;
			// The button enum is one below the potion code, so potion code 1 maps to enum value 0.
			m_kInGameManager.m_uiPotionButtons.SetActivePotionUi((EPotionCode)(nPotionCode-1), !kPotionData.Invalid);
		}
	}

	public void OnUesdPotion( int nPotionCode )
	{
		// The indexer throws KeyNotFoundException if the code is not in the dictionary.
		PotionData kPotionData = m_dicPotionData[nPotionCode];
		switch(kPotionData.PotionKind)
		{
		case PotionData.ePOTION_KIND.HEAL :
		case PotionData.ePOTION_KIND.ATTACK :
		case PotionData.ePOTION_KIND.GAME_SPEED :
			// Only ElapsedTime is reset here; UpdatePotionCoolDown skips potions until StartTime
			// is positive.
			kPotionData.ElapsedTime = 0;
			m_kNetworkSender.SendUsePotionReq( kPotionData );
			break;
		}
	}
	
	public void OnFinishedPotion( PotionData a_kPotionData )
	{
		// The reset comes first, so the data passed to the sender already has StartTime and
		// ElapsedTime at zero.
		ResetCoolDown( a_kPotionData );
		m_kNetworkSender.SendFinishPotionReq( a_kPotionData );
	}
	
	public bool IsPotionCoolDown()
	{
		PotionData kPotionData = null;
		foreach(KeyValuePair<int,PotionData> kElement in m_dicPotionData)
		{
			kPotionData	= kElement.Value;
			// This checks every kind, including HEAL, not just cooldown kinds.
			if(kPotionData.ElapsedTime > 0)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void CancelPotion( ShopData kShopData, int nPotionSlotIndex )
	{
		if(m_dicPotionData == null)
		{
			return;
		}
		
		int nItemCode = (int)kShopData.ItemValue;

		bool bIsContain	= m_dicPotionData.ContainsKey(nItemCode);
		if(bIsContain == false)
		{
			return;
		}
		
		PotionData kPotionData = m_dicPotionData[nItemCode];
		
		OnFinishedPotion( kPotionData );
		
		InGameManager kInGameManager = InGameManager.instance;
		UI_PotionButtons kPotionButtons = kInGameManager.m_uiPotionButtons;

		kPotionButtons.PotionButtonEnable( nPotionSlotIndex, false );
	}

	public void Update()
	{
		bool bBlock 	= Block();
		if(bBlock)
		{
			// Without this, the first unblocked frame would add the whole blocked span at once.
			UpdateRealTime();
			return;
		}

		InGameManager.eSTATUS eInGameStatus = m_kInGameManager.m_eStatus;
		if(eInGameStatus == InGameManager.eSTATUS.ePLAY)
		{
			UpdatePotionCoolDown();
		}

		UpdateRealTime();
	}

	private void UpdatePotionCoolDown()
	{
		// Ticks are 100 ns each, so a 16.6 ms frame gives 166000 ticks.
		System.Int64 lElapsedTick 	= System.DateTime.Now.Ticks - m_lRealTime;
		System.TimeSpan kSpan 		= new System.TimeSpan(lElapsedTick);
		
		bool bIgnore				= false;
		PotionData kPotionData		= null;
		foreach(KeyValuePair<int,PotionData> kElement in m_dicPotionData)
		{
			kPotionData			= kElement.Value;
			bIgnore 				= Ignore( kPotionData );
			if(bIgnore == true)
			{
				continue;
			}
			
			// Convert.ToInt32 rounds to the nearest integer, so 16.6 ms becomes 17.
			kPotionData.ElapsedTime += System.Convert.ToInt32(kSpan.TotalMilliseconds);
			if(kPotionData.ElapsedSecond < kPotionData.PotionCoolTime)
			{
				continue;
			}
			
			// This zeroes StartTime, so Ignore skips the potion on later frames. Changing the
			// values is allowed inside foreach because the dictionary itself is unchanged.
			OnFinishedPotion( kPotionData );
		}
	}

	private void UpdateRealTime()
	{
		m_lRealTime	= System.DateTime.Now.Ticks;
	}

	public void SetBlock( bool bBlock )
	{
		m_bBlock = bBlock;
	}

	/// <summary>
	/// Returns true when blocked by hand, when time is stopped, or in the eNONSYNC_PVP mode.
	/// </summary>
	private bool Block()
	{
		if(m_bBlock)
		{
			return true;
		}

		// Time Stop
		if(Time.timeScale == 0f)
		{
			return true;
		}

		if(SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNONSYNC_PVP)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Skips potions that are null, not started, of a non-cooldown kind, or invalid.
	/// </summary>
	private bool Ignore( PotionData kPotionData )
	{
		if(kPotionData == null)
		{
			return true;
		}

		if(kPotionData.StartTime <= 0)
		{
			return true;
		}
		
		bool bIsCoolDownPotion = IsCoolDownPotion(kPotionData);
		if(bIsCoolDownPotion == false)
		{
			return true;
		}

		if(kPotionData.Invalid == true)
		{
			return true;
		}

		return false;
	}

	// 쿨타임 물약 판별
	private bool IsCoolDownPotion( PotionData kPotionData )
	{
		if(kPotionData.PotionKind == PotionData.ePOTION_KIND.ATTACK
			|| kPotionData.PotionKind == PotionData.ePOTION_KIND.GAME_SPEED)
		{
			return true;	
		}
		
		return false;
	}

	private void ResetCoolDown( PotionData kPotionData )
	{
		kPotionData.StartTime 	= 0;
		kPotionData.ElapsedTime	= 0;
	}

	private void InvalidPotion( PotionData.ePOTION_KIND ePotionKind )
	{
		// The kind's enum value is used as the dictionary key here.
		bool bIsContain	= m_dicPotionData.ContainsKey((int)ePotionKind);
		if(bIsContain == false)
		{
			return;
		}

		PotionData kPotionData	= m_dicPotionData[(int)ePotionKind];
		kPotionData.Invalid	= true;
	}

	private void ValidAllPotion()
	{
		bool bInvalid			= false;
		PotionData kPotionData	= null;
		foreach(KeyValuePair<int,PotionData> kElement in m_dicPotionData)
		{
			kPotionData	= kElement.Value;
			bInvalid	= kPotionData.Invalid;
			if(bInvalid == false)
			{
				continue;
			}

			kPotionData.Invalid = false;
		}
	}

	public void SendPotionCoolDownData( SimpleCharacterInfoReq kMessage )
	{		
		PotionInfo kPotionInfo		= null;
		PotionData kPotionData		= null;
		bool bIsCoolDownPotion		= false;
		// Only ATTACK and GAME_SPEED potions are added to the message's list.
		foreach(KeyValuePair<int,PotionData> kElement in m_dicPotionData)
		{
			kPotionData				= kElement.Value;
			bIsCoolDownPotion		= IsCoolDownPotion( kPotionData );
			if(bIsCoolDownPotion == false)
			{
				continue;
			}

			kPotionInfo				= CreatePotionInfo( kPotionData );
			kMessage.using_potion_info.Add(kPotionInfo);
		}
	}

	public void SendPotionCoolDownData( UsePotionReq kMessage, PotionData kPotionData )
	{
		kMessage.potion_info 	= CreatePotionInfo( kPotionData );
	}

	public void SendPotionCoolDownData( FinishPotionReq kMessage, PotionData kPotionData )
	{		
		kMessage.potion_info	= CreatePotionInfo( kPotionData );
	}

	private PotionInfo CreatePotionInfo( PotionData kPotionData )
	{
		PotionInfo kPotionInfo		= new PotionInfo();
		kPotionInfo.code			= kPotionData.PotionCode;
		kPotionInfo.start_time		= kPotionData.StartTime;
		kPotionInfo.elapsed_time	= kPotionData.ElapsedTime;

		return kPotionInfo;
	}

	public void ValidPotionInfo( PotionInfo a_kPotionInfo )
	{
		int nCode = (int)a_kPotionInfo.code;
		// Only ElapsedTime is restored; StartTime is left as it is. An unknown code throws.
		m_dicPotionData[nCode].ElapsedTime 	= (int)a_kPotionInfo.elapsed_time;
	}
}
