/// <summary>
/// 프리로드 세그먼트를 지정
/// 하나의 세그먼트는 국가 DB의 Preloader 테이블의 메뉴 or 스테이지(던전)과 대응되며
/// 예를 들어 '최초 접속'을 한 경우에 DB상의 '최초 접속' 에 해당하는 프리로드를 수행합니다.
/// </summary>
/// <remarks> 서버에서 해당 enum 값을 보내서 수행하므로 중간에 값을 끼워넣지 말고 반드시 최하단에 추가해야합니다. </remarks>
public enum EPreloadSegment
{
    /// <summary>
    /// The values run from GLOBAL 0 to BOSS_DUNGEON 5. Inserting a member mid-list shifts every
    /// number after it.
    /// </summary>
    GLOBAL,         // 최초 접속
    DUNGEON,        // 던전
    NONSYNC_PVP,    // 싱크없는 PvP 던전. 2013.06.24 적용됨
    DUNGEON_ENCHANT,// 대장간/강화
	DUNGEON_REBIRTH,// The Dungeon (던전 부활)
    BOSS_DUNGEON,   // 보스 던전
    
}
