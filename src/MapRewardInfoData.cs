/*
 * Builds one map reward entry from the reward table row at a given sequence index. The constructor
 * reads the stage index, then splits the reward-type cell into type/value pairs and derives an
 * icon atlas and sprite for each pair. It also splits the description cell on commas. The
 * read-only properties expose the results, and the parallel reward lists share one index per
 * reward.
 */
using System.Collections.Generic;

public class MapRewardInfoData
{
	private int m_nExcelSequenceIndex;
	private uint m_usStageIndex;
	private List<string> m_strAtlasName;
	private List<string> m_strRewardType;

	public List<int> m_RewardType = new List<int>();
	public List<int> m_RewardValue = new List<int>();
    public List<string> m_strDescription;
	
	/// <summary>
	/// Leaves m_RewardType and m_RewardValue as empty lists, while the atlas, sprite and
	/// description lists stay null.
	/// </summary>
	public MapRewardInfoData()
	{
	}
	
	public MapRewardInfoData(int p_nExcelSequenceIndex)
	{
		List<List<string>> rewardList = new List<List<string>>();
		string[] strRewardData = null;

		m_nExcelSequenceIndex = p_nExcelSequenceIndex;

		m_usStageIndex = CExcelData_MAP_REWARD_INFO.instance.MAP_REWARD_INFOBASE_GetSTAGE_INDEX(p_nExcelSequenceIndex);

		rewardList = UtilManager.instance.GetDataValueArr(CExcelData_MAP_REWARD_INFO.instance.MAP_REWARD_INFOBASE_GetREWARD_TYPE(p_nExcelSequenceIndex));

		m_strAtlasName = new List<string>();
		m_strRewardType = new List<string>();
		for (int i=0; i<rewardList.Count; i++)
		{
			// Each pair's first entry is the reward type and its second the value, so a pair
			// "3","500" adds 3 and 500 at the same index; int.Parse throws on a non-numeric entry.
			m_RewardType.Add(int.Parse(rewardList[i][0]));
			m_RewardValue.Add(int.Parse(rewardList[i][1]));
			// Each reward's icon: the goods atlas and the sprite of its reward type, as the mail shows them.
			m_strAtlasName.Add("UI_IGCOMMON_A");
			m_strRewardType.Add(UI_Menu.GetRewardSpriteName((eMISSION_REWARD_TYPE)m_RewardType[i]));
		}
		rewardList.Clear();

		strRewardData = UtilManager.instance.GetDataValue(CExcelData_MAP_REWARD_INFO.instance.MAP_REWARD_INFOBASE_GetDESCRIPTION(p_nExcelSequenceIndex), ",");
		m_strDescription = new List<string>();
		for (int i=0; i<strRewardData.Length; i++)
		{
			m_strDescription.Add(strRewardData[i]);
		}
	}
	
	~MapRewardInfoData()
	{
	}
	
	public int nExcelSequenceIndex
	{
		get
		{
			return m_nExcelSequenceIndex;
		}
	}

	public uint usStageIndex
	{
		get
		{
			return m_usStageIndex;
		}
	}
	
	public List<string> strAtlasName
	{
		get
		{
			return m_strAtlasName;
		}
	}

	/// <summary>
	/// The sprite name of each reward's icon, in reward order.
	/// </summary>
	public List<string> strSpriteName
	{
		get
		{
			return m_strRewardType;
		}
	}
	
	public List<string> strDescription
	{
		get
		{
			return m_strDescription;
		}
	}
}
