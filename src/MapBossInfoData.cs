/*
 * Holds one boss entry from the map boss table: level, difficulty, entry ticket count and three
 * reward slots. The int constructor reads row idx. It passes each reward field to GetDataValue
 * with a comma separator, then hands the parts to SetRewardInfo, which sets the slot's reward type
 * by position and parses the rest.
 */
using UnityEngine;
using ObteVex;
using blame_messages;

public class MapBossInfoData
{
	public struct RewardInfo
	{
		public int index;
		public RewardType rewardType;
		public int minValue;
		public int maxValue;
	}

	private int m_BossLevel = 0;
	public int m_Difficulty = 0;
	public int m_Ticket = 0;
	/// <summary>
	/// Always three slots: slot 0 is the monster reward, 1 the item reward and 2 the gold reward,
	/// as SetRewardInfo assigns them.
	/// </summary>
	public RewardInfo[] m_RewardInfo = new RewardInfo[3];

	public MapBossInfoData ()
	{

	}

	public MapBossInfoData(int idx)
	{
		string[] strValues;

		m_BossLevel = CExcelData_MAP_BOSS_INFO.instance.MAP_BOSS_INFOBASE_GetBOSS_LV ( idx );
		m_Difficulty = (int)CExcelData_MAP_BOSS_INFO.instance.MAP_BOSS_INFOBASE_GetDIFFICULTY ( idx );
		m_Ticket = CExcelData_MAP_BOSS_INFO.instance.MAP_BOSS_INFOBASE_GetENTER_TICKET_NUM ( idx );

		strValues = UtilManager.instance.GetDataValue ( CExcelData_MAP_BOSS_INFO.instance.MAP_BOSS_INFOBASE_GetREWARD_1 ( idx ), "," );
		SetRewardInfo (strValues, 0);

		strValues = UtilManager.instance.GetDataValue ( CExcelData_MAP_BOSS_INFO.instance.MAP_BOSS_INFOBASE_GetREWARD_2 ( idx ), "," );
		SetRewardInfo (strValues, 1);

		strValues = UtilManager.instance.GetDataValue ( CExcelData_MAP_BOSS_INFO.instance.MAP_BOSS_INFOBASE_GetREWARD_3 ( idx ), "," );
		SetRewardInfo (strValues, 2);
	}

	private void SetRewardInfo(string[] infoStr, int arrIdx)
	{
		switch(arrIdx)
		{
		case 0 :
			m_RewardInfo [arrIdx].rewardType = RewardType.REWARD_TYPE_MONSTER;
			break;
		case 1 :
			m_RewardInfo [arrIdx].rewardType = RewardType.REWARD_TYPE_ITEM;
			break;
		case 2 :
			m_RewardInfo [arrIdx].rewardType = RewardType.REWARD_TYPE_GOLD;
			break;
		}
		
		// Needs at least three parts, each an integer; parts "5,1,3" give index 5, minValue 1 and
		// maxValue 3. int.Parse throws on any non-numeric part.
		m_RewardInfo [arrIdx].index = int.Parse(infoStr[0]);
		m_RewardInfo [arrIdx].minValue = int.Parse(infoStr[1]);
		m_RewardInfo [arrIdx].maxValue = int.Parse(infoStr[2]);


	}

}
