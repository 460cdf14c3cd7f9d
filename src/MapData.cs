/*
 * Holds one map table row: stage identity, names, rewards, limits, mini-shop skills and prices,
 * and fog color. The constructor reads all of them from CExcelData_MAP_DATA for the given row.
 * Comma-separated fields go through GetDataValue and are parsed with int.Parse or uint.Parse,
 * which throw on bad text. Only IsClear, IsOpen and curStageIndex can be changed after
 * construction. The mini-shop helpers take the map to read as a parameter and turn its skill codes
 * into an icon, a price or a description through SkillDataManager and the skill and icon tables.
 */
using UnityEngine;
using ObteVex;
using blame_messages;

public class MapData
{
	public MapData(int nIndex)
	{
		string[] strValues;

		StageIndex = ( int )CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_INDEX( nIndex );
		ModeType = ( eMAP_MODE_TYPE )CExcelData_MAP_DATA.instance.MAP_DATABASE_GetMODE_TYPE( nIndex );
		ThemeIndex = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetTHEME_INDEX( nIndex );
		StageName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_NAME( nIndex );
		StageHistory = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_HISTORY( nIndex );
		StageFileName = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME( nIndex );
		RewardGold = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetREWARD_GOLD( nIndex );
		// m_RewardCoin takes its value from the REWARD_EXP column.
		m_RewardCoin = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetREWARD_EXP( nIndex );
		RewardGroup = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetREWARD_GROUP( nIndex );
		SpawnBinFile = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSPAWN_BIN_FILE( nIndex );
		NextStage = ( int )CExcelData_MAP_DATA.instance.MAP_DATABASE_GetNEXT_STAGE_INDEX( nIndex );
		EventTriggerIndex = ( int )CExcelData_MAP_DATA.instance.MAP_DATABASE_GetEVENTTRIGGER_INDEX( nIndex );
		// Keeps the remainder after dividing by 30, so a stored value of 35 gives 5 and a value of
		// 30 gives 0.
		curStageIndex = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetNOT_STAGE_NUM( nIndex ) % 30;
		OptimalAtt = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetOPTIMAL_ATT( nIndex );
		Normal_NpcHP = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetNormal_NPC_HP( nIndex );
		ClearReward = ( int )CExcelData_MAP_DATA.instance.MAP_DATABASE_GetCLEAR_REWARD_1( nIndex );

		///UI에 표시될 스킬 아이콘의 인덱스.
		MiniShopPrice = new uint[ 4 ];
		// MiniShopPrice has four slots. Slots 1 and 2 come from ITEM_2 and ITEM_3, and slot 3
		// comes from AUTO_SKILL. Slot 0 is not assigned here and stays 0. Each item field must
		// yield a skill code followed by a price, so parts "701,50" give code 701 and price 50.
		strValues = UtilManager.instance.GetDataValue ( CExcelData_MAP_DATA.instance.MAP_DATABASE_GetITEM_2( nIndex ) , ",");
		MiniShop_2nd_SkillCode = uint.Parse(strValues[0]);
		MiniShopPrice [1] = uint.Parse (strValues [1]);
		
		///UI에 표시될 스킬 아이콘의 인덱스.
		strValues = UtilManager.instance.GetDataValue ( CExcelData_MAP_DATA.instance.MAP_DATABASE_GetITEM_3( nIndex ) , ",");
		MiniShop_3rd_SkillCode = uint.Parse(strValues[0]);
		MiniShopPrice [2] = uint.Parse (strValues [1]);
		
		MiniShopPrice [3] = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetAUTO_SKILL( nIndex );

		KillCount = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetKILL_COUNT( nIndex );
		TimeLimit = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetTIME_LIMIT( nIndex );
		bossID = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetBOSS_ID( nIndex );
		
		strValues = UtilManager.instance.GetDataValue ( CExcelData_MAP_DATA.instance.MAP_DATABASE_GetREWARD_POTION( nIndex ) , ",");
		// Expects a potion code followed by a count; uint.Parse rejects a negative count.
		RewardPotion_code = int.Parse( strValues[0] );
		RewardPotion_count = uint.Parse( strValues[1] );

		strValues = UtilManager.instance.GetDataValue ( CExcelData_MAP_DATA.instance.MAP_DATABASE_GetFOG_COLOR( nIndex ) , ",");
		FogColor = new uint[3];
		// The literal NONE keeps the scene's current fog. Its RenderSettings.fogColor channels run
		// from 0 to 1 and are scaled to 0 to 255 and truncated, so 0.5 becomes 127. Any other
		// value must give three integer parts for red, green and blue.
		if (strValues [0].Equals ("NONE")) {
			FogColor[0] = (uint)(RenderSettings.fogColor.r * 255);
			FogColor[1] = (uint)(RenderSettings.fogColor.g * 255);
			FogColor[2] = (uint)(RenderSettings.fogColor.b * 255);
		} 
		else {
			FogColor[0] = uint.Parse( strValues[0] );
			FogColor[1] = uint.Parse( strValues[1] );
			FogColor[2] = uint.Parse( strValues[2] );
		}
	}

	public int ThemeIndex
	{
		get;
		private set;
	}
	
	public eMAP_MODE_TYPE ModeType
	{
		get;
		private set;
	}
	
	public int StageIndex
	{
		get;
		private set;
	}

	public int curStageIndex //stage index in chapter
	{
		get;
		set;
	}

	public int NextStage
	{
		get;
		private set;
	}

	public string StageName
	{
		get;
		private set;
	}

	public string StageHistory
	{
		get;
		private set;
	}

	public int EventTriggerIndex
	{
		get;
		private set;
	}

	public string StageFileName
	{
		get;
		private set;
	}

	public uint OptimalAtt
	{
		get;
		private set;
	}

	public uint RewardGroup
	{
		get;
		private set;
	}

	public uint RewardGold
	{
		get;
		private set;
	}

	public uint m_unRewardExp
	{
		get;
		private set;
	}

	public uint m_RewardCoin
	{
		get;
		private set;
	}

	public string SpawnBinFile
	{
		get;
		private set;
	}

	public int ClearReward
	{
		get;
		private set;
	}

	public uint MiniShop_1st_SkillCode
	{
		get;
		private set;
	}

	public uint MiniShop_2nd_SkillCode
	{
		get;
		private set;
	}

	public uint MiniShop_3rd_SkillCode
	{
		get;
		private set;
	}

	public int KillCount
	{
		get;
		private set;
	}

	public ushort TimeLimit
	{
		get;
		private set;
	}

	public uint Normal_NpcHP
	{
		get;
		private set;
	}

	public int RewardPotion_code
	{
		get;
		private set;
	}

	public uint RewardPotion_count
	{
		get;
		private set;
	}

	/// <summary>
	/// Runtime progress flags that are not read from the table; MapManager.InitMapData clears them
	/// and MapManager.Refresh opens maps from them.
	/// </summary>
	public bool IsClear
	{
		get;
		set;
	}

	public bool IsOpen
	{
		get;
		set;
	}

	public uint[] MiniShopPrice 
	{
		get;
		private set;
	}

	public uint[] FogColor 
	{
		get;
		private set;
	}

	public uint bossID
	{
		get;
		private set;
	}

	/// <summary>
	/// Fills a mini-shop button from mData, not from this instance; the sprite and label objects
	/// are changed in place. For slots 0 to 2, the slot's skill code is looked up in skillCodeDic
	/// to get a skill row. That row's icon id maps through dyIconListSequenceIndex to an icon list
	/// row, which names the atlas and sprite, and the label shows the slot's price. Any idx of 3 or
	/// more only shows the price in slot 3.
	/// </summary>
	public void SetMiniShopBuff( MapData mData ,ref UISprite iconImg, ref UILabel cost, int idx)
	{
		int nBuffIndex = 0;

		//버튼 갯수가 스킬 갯수만큼 밖에 없으니, 자동스킬 결제에 관한 부분은 제외한다.
		if (idx < 3) {
			switch (idx) {
			case 0:
				nBuffIndex = CDataManager.dyIconListSequenceIndex[CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON (SkillDataManager.instance.skillCodeDic [(int)mData.MiniShop_1st_SkillCode])];
				break;
			case 1:
				nBuffIndex = CDataManager.dyIconListSequenceIndex[CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON (SkillDataManager.instance.skillCodeDic [(int)mData.MiniShop_2nd_SkillCode])];
				break;
			case 2:
				nBuffIndex = CDataManager.dyIconListSequenceIndex[CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON (SkillDataManager.instance.skillCodeDic [(int)mData.MiniShop_3rd_SkillCode])];
				break;
			}

			iconImg.atlas = ResourceManager.instance.GetAtlas (CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetATLAS_NAME (nBuffIndex));
			iconImg.spriteName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetSPRITE_NAME (nBuffIndex);
			cost.text = mData.MiniShopPrice[idx].ToString();
		}
		else {
			cost.text =  mData.MiniShopPrice[3].ToString();
		}
	}

	/// <summary>
	/// Returns the skill's history text for slots 0 to 2 of mData, and null for any other idx.
	/// </summary>
	public string GetMiniShopDescription( MapData mData, int idx )
	{
		switch (idx) {
		case 0:
			return CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_HISTORY( SkillDataManager.instance.skillCodeDic[ (int)mData.MiniShop_1st_SkillCode ] );
		case 1:
			return CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_HISTORY( SkillDataManager.instance.skillCodeDic[ (int)mData.MiniShop_2nd_SkillCode ] );
		case 2:
			return CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_HISTORY( SkillDataManager.instance.skillCodeDic[ (int)mData.MiniShop_3rd_SkillCode ] );
		default:
			break;
		}
		return null;
	}

	/// <summary>
	/// Returns false once the current character's shop entry for mName has any bought flag set, and
	/// true otherwise, including for an empty flag array. mName is used as a key into mShopInfos
	/// without any check.
	/// </summary>
	public bool IsAllBuffItemOff( string mName )
	{
		CharacterLobbyInfo char_temp = UserManager.instance.m_CurPlayingCharInfo;

		for (int i = 0; i < char_temp.mShopInfos [mName].bMiniShopBuy.Length; i++) {
			if( char_temp.mShopInfos[ mName ].bMiniShopBuy[ i ] == true )
				return false;
		}
		return true;
	}
}
