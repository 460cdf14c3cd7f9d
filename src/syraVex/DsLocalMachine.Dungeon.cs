using System.Collections.Generic;
using blame_messages;

namespace syraVex
{
	public partial class DsLocalMachine : NetworkSender
	{
		// 던전 입장: 맵이 있으면 받은 보상 목록을 비우고 그 맵으로 인게임을 불러옵니다 (EnterDungeonRepl 의 NONE 처리와 같음).
		public new void SendEnterDungeon(int nDungeonId)
		{
			MapData kMap = MapManager.instance.GetMapDataByStageIndex(nDungeonId);
			if (DsDataTable.GetMapDataTable(nDungeonId) == null || kMap == null)
			{
				PopupManager.instance.ShowPopupOneButton(ErrorCode.MAP_DOES_NOT_EXIST.ToString(), CDataManager.m_LocalText["ok"], null);
				return;
			}
			NpcManager.instance.m_dropItems = new List<DropItemInfo>();
			MapManager.instance.LastPlayMapData = kMap;
			InGameItemManager.instance.GoInGame(SceneManager.eGAMEMODE.eMODE_CHAPTER);
		}
	}
}
