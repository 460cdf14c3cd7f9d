/*
 * Holds arena state behind a lazily created singleton. It exposes a remaining-time value and three
 * score counters that only this class can set. It also nests two plain holders for PvP reward
 * data, whose reward lists are separate and are not kept the same length by this code.
 */
using System;
using System.Collections.Generic;
using ObteVex;
using UnityEngine;

public class ArenaManager : IxbeTra
{
	private static ArenaManager m_Instance;
	/// <summary>
	/// The cast to object tests for a reference that was never assigned, while the uncast
	/// comparison may use the type's own equality operator. With MainManager present the instance
	/// is added as a component on a created manager; otherwise it is a plain object. Either way
	/// Initialize runs once per creation.
	/// </summary>
	public static ArenaManager instance
	{
		get 
		{
			if((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
			{
				if(MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(ArenaManager).Name).AddComponent<ArenaManager>();
				}
				else
				{
					m_Instance = new ArenaManager();
				}
				m_Instance.Initialize();
			}

			return m_Instance; 
		} 
	}

	public class PvpDataInfo
	{
		public int pvpCode;
		public int streakPoint;

		public List<ePVP_REWARD_TYPE> rewardType		= new List<ePVP_REWARD_TYPE>();
		public List<int> rewardAmount					= new List<int>();
		public List<string> rewardAtlas					= new List<string>();
		public List<string> rewardSprite				= new List<string>();
	}

	public class PvPWeeklyRewardInfo
	{
		public int 						Code;
		public int 						RewardRank_Min;
		public int 						RewardRank_Max;
		public int 						RewardRank_Type;
		public List<ePVP_REWARD_TYPE> 	RewardType						= new List<ePVP_REWARD_TYPE>();
		public List<int> 				RewardCount 					= new List<int>();
		public List<int> 				RewardAmount 					= new List<int>();
		public List<string> 			RewardAtlas		 				= new List<string>();
		public List<string> 			RewardSprite	 				= new List<string>();
	}

	public System.DateTime RemainTime { get; private set; }
	
	public long AccumulateScore { get; private set; }
	
	public long WinningStreak { get; private set; }
	
	public long FreeFightAccumulateScore { get; private set; }

	public override void Initialize()
	{
		// RemainTime comes from UtilManager, using a fixed reference date and the value 7.
		RemainTime = UtilManager.instance.GetNextDate(new DateTime(2015, 08, 31), 7);
	}
}
