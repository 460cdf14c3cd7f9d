/*
 * Loads one binary table of item level-up factors from an asset bundle, keeps its records as a
 * byte array and exposes each record field as a float at a fixed byte offset. Create must run
 * first. LoadGameData reads the whole file, checks its trailing MAC and derives byBitmask.
 * CreateGameData then copies sheet 0's records out and stores a MAC of them made with that
 * bitmask. CheckAllData later recomputes that MAC over the stored records and folds the result
 * into bValid, which can only go from true to false. A separate text file of indexed strings is
 * loaded by MEMORYTEXT_Create and read by MEMORYTEXT_GetText.
 */
using UnityEngine;
using System.IO;

public class CExcelData_ITEM_LV_UP_FACTOR_DATA {


	/// <summary>
	/// The whole game data file as loaded, including the sheet offset table and the trailing eight
	/// bytes; CreateGameData reads sheets out of it.
	/// </summary>
	private byte[]	EXCELDATA_pData = null;
	/// <summary>
	/// Text file bytes: a uint32 entry count, then a table of 3-byte offsets, then the string bytes
	/// those offsets point into.
	/// </summary>
	private byte[]	MEMORYTEXT_pData;
	/// <summary>
	/// Entry count read from the first four bytes of the text file and cut to 16 bits;
	/// MEMORYTEXT_GetText returns null for indexes at or above it.
	/// </summary>
	private ushort	MEMORYTEXT_nRecordCount;
	/// <summary>
	/// Both names are appended to "Data/" by EXCELDATA_LoadFullFile to find the asset.
	/// </summary>
	private string strTextFileName = "text_ITEM_LV_UP_FACTOR_DATA";
	private string strDataFileName = "gamedata_ITEM_LV_UP_FACTOR_DATA";
	private MemFunction.CMemFunc	memFunc	= new MemFunction.CMemFunc();
	/// <summary>
	/// Four-byte MAC key derived in LoadGameData. The same array must be used when CreateGameData
	/// makes the record MAC and when CheckValid checks it, or the check fails.
	/// </summary>
	private byte[] byBitmask;



	/////////////////////////////////////////////////
	////////////////// DATA연결 부분

	private bool	bValid = true;		// MAC 검사 결과

	// ITEM STATUS 레벨업 데이터
	public ushort	ITEM_LV_UP_FACTOR_DATABASE_nRecordCount;
	/// <summary>
	/// Bytes per record. Every getter multiplies the index by it, and the last field read starts at
	/// byte 256, so a record shorter than 260 bytes doesn't hold every field.
	/// </summary>
	public ushort	ITEM_LV_UP_FACTOR_DATABASE_nRecordSize;
	private byte[]	ITEM_LV_UP_FACTOR_DATABASE_pData = null;
	/// <summary>
	/// MAC of the copied records, made at load time; ITEM_LV_UP_FACTOR_DATABASE_CheckValid compares
	/// a freshly computed MAC against it.
	/// </summary>
	private uint	ITEM_LV_UP_FACTOR_DATABASE_nMAC;

	public bool IsValid()
	{
		return bValid;
	}

	bool CheckDataValid(byte[] data , int len , uint nMAC , byte[] key )
	{
		// The &= makes the result sticky. The return value is the combined outcome of every check
		// so far, so one failed check keeps this method and IsValid false even when later data
		// matches.
		return bValid &= memFunc.MakeMAC(data , len ,key) == nMAC;
	}

	public bool CheckAllData()
	{
		// The result is discarded here because the check already folds into bValid, which is
		// returned below.
		ITEM_LV_UP_FACTOR_DATABASE_CheckValid();
		return bValid;
	}

	public bool ITEM_LV_UP_FACTOR_DATABASE_CheckValid()
	{
		// The length is record count times record size, the exact number of bytes CreateGameData
		// copied and hashed, so an unchanged array reproduces the stored MAC.
		return CheckDataValid(
			ITEM_LV_UP_FACTOR_DATABASE_pData,
			ITEM_LV_UP_FACTOR_DATABASE_nRecordCount * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize, 
			ITEM_LV_UP_FACTOR_DATABASE_nMAC , byBitmask);
	}

	// ATTACK_QUOT
	public float ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_QUOT(int nIndex)
	{
		// Each record is read at nIndex * record size plus the field's byte offset, with fields
		// laid out as consecutive 4-byte floats from offset 0. For example, with a record size of
		// 260, index 2 starts at byte 520 and ATTACK_QUOT is read there. nIndex should be below
		// the record count.
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+0);
	}
	// 방어력계수,DEFENSE_QUOT
	public float ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_QUOT(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+4);
	}
	// HP계수,HP_QUOT
	public float ITEM_LV_UP_FACTOR_DATABASE_GetHP_QUOT(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+8);
	}
	// G일반,ATTACK_NORM[0]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_GENERAL(int nIndex)
	{
		// The ATTACK_NORM group holds eight floats at offsets 12 to 40, one per grade index 0 to
		// 7. DEFENSE_NORM follows at 44 to 72 and HP_NORM at 76 to 104, in the same grade order.
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+12);
	}
	// PC방,ATTACK_NORM[1]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_PREMIUM(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+16);
	}
	// RP헤리티지,ATTACK_NORM[2]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_RARE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+20);
	}
	// I영웅,ATTACK_NORM[3]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_HERO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+24);
	}
	// J유물,ATTACK_NORM[4]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_ANCIENT(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+28);
	}
	// K전설,ATTACK_NORM[5]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_LEGEND(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+32);
	}
	// 신화,ATTACK_NORM[6]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_MYTH(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+36);
	}
	// 상급신화,ATTACK_NORM[7]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetATTACK_NORM_IMMORTAL(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+40);
	}
	// G일반,DEFENSE_NORM[0]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_GENERAL(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+44);
	}
	// PC방,DEFENSE_NORM[1]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_PREMIUM(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+48);
	}
	// RP헤리티지,DEFENSE_NORM[2]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_RARE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+52);
	}
	// I영웅,DEFENSE_NORM[3]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_HERO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+56);
	}
	// J유물,DEFENSE_NORM[4]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_ANCIENT(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+60);
	}
	// K전설,DEFENSE_NORM[5]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_LEGEND(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+64);
	}
	// 신화,DEFENSE_NORM[6]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_MYTH(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+68);
	}
	// 상급신화,DEFENSE_NORM[7]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetDEFENSE_NORM_IMMORTAL(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+72);
	}
	// G일반,HP_NORM[0]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_GENERAL(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+76);
	}
	// PC방,HP_NORM[1]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_PREMIUM(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+80);
	}
	// RP헤리티지,HP_NORM[2]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_RARE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+84);
	}
	// I영웅,HP_NORM[3]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_HERO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+88);
	}
	// J유물,HP_NORM[4]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_ANCIENT(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+92);
	}
	// K전설,HP_NORM[5]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_LEGEND(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+96);
	}
	// 신화,HP_NORM[6]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_MYTH(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+100);
	}
	// 상급신화,HP_NORM[7]
	public float ITEM_LV_UP_FACTOR_DATABASE_GetHP_NORM_IMMORTAL(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+104);
	}
	// 보정계수,LEVELUP_QUOT
	public float ITEM_LV_UP_FACTOR_DATABASE_GetLEVELUP_QUOT(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+108);
	}
	// LEVELUP_NORM
	public float ITEM_LV_UP_FACTOR_DATABASE_GetLEVELUP_NORM(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+112);
	}
	// 공격력기본값,BASE_ATTACK_VALUE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetBASE_ATTACK_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+116);
	}
	// 방어력기본값,BASE_DEFENSE_VALUE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetBASE_DEFENSE_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+120);
	}
	// HP 기본값,BASE_HP_VALUE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetBASE_HP_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+124);
	}
	// 주무기 공격력 비율,WEAPON_ATK_RATE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetWEAPON_ATK_RATE(int nIndex)
	{
		// Per-slot fields run from offset 128. Weapon and sub-weapon each hold an attack rate and
		// a cost. Helmet, armor, pants, shoes and gloves each hold a defense rate, an HP rate and
		// a cost, in that order.
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+128);
	}
	// 주무기 비용계수,WEAPON_LVUP_COST
	public float ITEM_LV_UP_FACTOR_DATABASE_GetWEAPON_LVUP_COST(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+132);
	}
	// 보조무기 공격력 비율,SUBWEAPON_ATK_RATE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetSUBWEAPON_ATK_RATE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+136);
	}
	// 보조무기 비용계수,SUBWEAPON_LVUP_COST
	public float ITEM_LV_UP_FACTOR_DATABASE_GetSUBWEAPON_LVUP_COST(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+140);
	}
	// 헬멧 방어력 비율,HELMET_DEF_RATE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetHELMET_DEF_RATE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+144);
	}
	// 헬멧 HP 비율,HELMET_HP_RATE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetHELMET_HP_RATE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+148);
	}
	// 헬멧 비용계수,HELMET_LVUP_COST
	public float ITEM_LV_UP_FACTOR_DATABASE_GetHELMET_LVUP_COST(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+152);
	}
	// 갑옷 방어력 비율,ARMOR_DEF_RATE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetARMOR_DEF_RATE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+156);
	}
	// 갑옷 HP 비율,ARMOR_HP_RATE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetARMOR_HP_RATE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+160);
	}
	// 갑옷 비용계수,ARMOR_LVUP_COST
	public float ITEM_LV_UP_FACTOR_DATABASE_GetARMOR_LVUP_COST(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+164);
	}
	// 바지 방어력 비율,PANTS_DEF_RATE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetPANTS_DEF_RATE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+168);
	}
	// 바지 HP 비율,PANTS_HP_RATE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetPANTS_HP_RATE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+172);
	}
	// 바지 비용계수,PANTS_LVUP_COST
	public float ITEM_LV_UP_FACTOR_DATABASE_GetPANTS_LVUP_COST(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+176);
	}
	// 장화 방어력 비율,SHOES_DEF_RATE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetSHOES_DEF_RATE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+180);
	}
	// 장화 HP 비율,SHOES_HP_RATE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetSHOES_HP_RATE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+184);
	}
	// 장화 비용계수,SHOES_LVUP_COST
	public float ITEM_LV_UP_FACTOR_DATABASE_GetSHOES_LVUP_COST(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+188);
	}
	// 장갑 방어력 비율,GLOVE_DEF_RATE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetGLOVE_DEF_RATE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+192);
	}
	// 장갑 HP 비율,GLOVE_HP_RATE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetGLOVE_HP_RATE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+196);
	}
	// 장갑 비용계수,GLOVE_LVUP_COST
	public float ITEM_LV_UP_FACTOR_DATABASE_GetGLOVE_LVUP_COST(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+200);
	}
	// 공격력 하한계수,DAMAGE_RANGE_MIN
	public float ITEM_LV_UP_FACTOR_DATABASE_GetDAMAGE_RANGE_MIN(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+204);
	}
	// 공격력 상한계수,DAMAGE_RANGE_MAX
	public float ITEM_LV_UP_FACTOR_DATABASE_GetDAMAGE_RANGE_MAX(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+208);
	}
	// 판매가 계수,SELL_COST_COEFF
	public float ITEM_LV_UP_FACTOR_DATABASE_GetSELL_COST_COEFF(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+212);
	}
	// 우수 아이템비율,PREMIUM_RATIO
	public float ITEM_LV_UP_FACTOR_DATABASE_GetPREMIUM_RATIO(int nIndex)
	{
		// Seven per-grade ratios run from PREMIUM at 216 to IMMORTAL at 240; there is no ratio for
		// the general grade.
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+216);
	}
	// 희귀 아이템비율,RARE_RATIO
	public float ITEM_LV_UP_FACTOR_DATABASE_GetRARE_RATIO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+220);
	}
	// 영웅 아이템비율,HERO_RATIO
	public float ITEM_LV_UP_FACTOR_DATABASE_GetHERO_RATIO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+224);
	}
	// 고대 아이템비율,ANCIENT_RATIO
	public float ITEM_LV_UP_FACTOR_DATABASE_GetANCIENT_RATIO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+228);
	}
	// 전설 아이템비율,LEGEND_RATIO
	public float ITEM_LV_UP_FACTOR_DATABASE_GetLEGEND_RATIO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+232);
	}
	// 신화 아이템비율,MYTH_RATIO
	public float ITEM_LV_UP_FACTOR_DATABASE_GetMYTH_RATIO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+236);
	}
	// 상급신화 아이템비율,IMMORTAL_RATIO
	public float ITEM_LV_UP_FACTOR_DATABASE_GetIMMORTAL_RATIO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+240);
	}
	// 상급신화 강화 베이스,IMMORTAL_ENCHANT_BASE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetIMMORTAL_ENCHANT_BASE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+244);
	}
	// 희귀 이하 아이템 증가량계산을 위한 등급,ADDSTAT_LV_GRADE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetADDSTAT_LV_GRADE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+248);
	}
	// 스텟추가 아이템 증가량계산을 위한 계수,STAT_ADD_QUOTVALUE
	public float ITEM_LV_UP_FACTOR_DATABASE_GetSTAT_ADD_QUOTVALUE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+252);
	}
	// 추가베이스 증가를 위한 계수,ADD_COEFFICENT
	public float ITEM_LV_UP_FACTOR_DATABASE_GetADD_COEFFICENT(int nIndex)
	{
		// ADD_COEFFICENT at offset 256 is the last field read, so the full set of fields spans 260
		// bytes per record.
		return memFunc.MEM_ReadFloat32(ITEM_LV_UP_FACTOR_DATABASE_pData , (nIndex * ITEM_LV_UP_FACTOR_DATABASE_nRecordSize)+256);
	}

	private static CExcelData_ITEM_LV_UP_FACTOR_DATA m_Instance;
	public static CExcelData_ITEM_LV_UP_FACTOR_DATA instance
	{
		get
		{
			// Created lazily on first access. Creating the object loads no data, so Create still
			// has to be called.
			if( m_Instance == null ) { 
				m_Instance = new CExcelData_ITEM_LV_UP_FACTOR_DATA();
			}
			return m_Instance;
		}
	}

	////////////////////////////////////////////////////////////////////////
	////////////// Functions
	////////////////////////////////////////////////////////////////////////
	
	public bool Create()
	{
		// LoadGameData must run first because it sets EXCELDATA_pData and byBitmask, and
		// CreateGameData needs both.
		if (!LoadGameData())
		{
			return false;
		}
		
		// Desc: ITEM STATUS 레벨업 데이터 中 ITEM_LV_UP_FACTOR_DATA
		if (!CreateGameData(0 , out ITEM_LV_UP_FACTOR_DATABASE_pData , ref ITEM_LV_UP_FACTOR_DATABASE_nRecordCount , ref ITEM_LV_UP_FACTOR_DATABASE_nRecordSize , ref ITEM_LV_UP_FACTOR_DATABASE_nMAC ))
		{
			// On failure the record array stays null, because CreateGameData clears its out
			// parameter before any check; the getters then have no data to read.
			return false;
		}

		return true;
	}

	private bool LoadGameData()
	{
		byte[] pFileData;

		// The returned length is ignored; pFileData.Length is used below instead.
		EXCELDATA_LoadFullFile(strDataFileName, out pFileData);
		
		// The file ends with eight bytes outside the MAC'd data: a 4-byte MAC followed by a 4-byte
		// key. For a 100-byte file, bytes 92 to 95 are the MAC, bytes 96 to 99 the key, and the
		// MAC covers bytes 0 to 91.
		byte[] CheckKey = new byte[4];
		uint nMAC;

		for( int i = 0 ; i < 4 ; ++i ) 
			CheckKey[i] = pFileData[ pFileData.Length - 8 + i ];
		// BitConverter takes the four bytes in the platform's byte order.
		nMAC = System.BitConverter.ToUInt32( CheckKey , 0 );
		// CheckKey is reused. After the MAC bytes are converted, it is overwritten with the key
		// bytes, which become the key for checking the whole file. The check's result isn't tested
		// here; it can only lower bValid.
		for( int i = 0 ; i < 4 ; ++i ) 
			CheckKey[i] = pFileData[ pFileData.Length - 4 + i ];	
	
		//Check MAC of the file data..
		CheckDataValid( pFileData , pFileData.Length - 8 , nMAC , CheckKey );
		//Make byBitmask..
		for( int i = 0 ; i < 4 ; ++i ) 
		{
			// Each key byte is mixed with its neighbour and a random byte from
			// Random.Range(0,255), which returns 0 to 254 for integers. The loop writes in place,
			// so byte 3 is combined with the already changed byte 0. The bitmask therefore varies
			// between loads, which works because the record MAC is made and checked with the same
			// array in the same session.
			CheckKey[i] = (byte)(CheckKey[i] ^ CheckKey[(i+1)%4] ^ ((byte)Random.Range(0,255)) );
		}

		byBitmask = CheckKey;
		// The file is kept whole, trailing MAC and key included.
		EXCELDATA_pData = pFileData;


		// Returns true in every case; a MAC mismatch shows only through bValid.
		return true;
		
	}
	
	/// <summary>
	/// Finds sheet nSheetIndex through the file's offset table, copies its records into a new
	/// array, and returns their count, size and a MAC made with byBitmask. Returns false with
	/// ppGameData null when the index is negative, no file is loaded, or the index is not below the
	/// sheet count.
	/// </summary>
	private bool CreateGameData( int nSheetIndex , out byte[] ppGameData , ref ushort pRecordCount , ref ushort pRecordSize , ref uint pMAC )
	{
		uint			nSheetCount;
		uint			nStartPos;		
		uint			nSheetSize;
		byte[]			pData;
		byte[]			pFullData;

		int pos = 0;

		
		ppGameData = null;

		if( nSheetIndex < 0 || EXCELDATA_pData == null )
			return false;
		
		pData		= EXCELDATA_pData; 
		pFullData	= pData;
		
		// Header layout: a 16-bit sheet count, then sheetCount + 1 three-byte offsets, each
		// counted from the end of that table; the extra entry marks the end of the last sheet. The
		// _S reads take pos by ref, and the code relies on them moving pos past what they read.
		nSheetCount = memFunc.MEM_ReadUint16_S( pFullData , ref pos );
		
		if( nSheetIndex >= nSheetCount )
			return false;
		
		// Skips to entry nSheetIndex of the offset table. The next two entries give this sheet's
		// start and, as the following sheet's start, its end.
		memFunc.MEM_Skip_S( pFullData , ref pos , nSheetIndex*3 );
		nStartPos = memFunc.MEM_ReadUint24_S( pFullData , ref pos );
		nSheetSize = ( memFunc.MEM_ReadUint24_S( pFullData , ref pos ) - nStartPos ); //얻은 데이터의 사이즈.

		
		// Rewinds to the file start, then skips the 2-byte count, the whole offset table and the
		// sheet's start offset. For one sheet starting at 0, that is 2 + 3 * 2 + 0 = 8 bytes, so
		// the record count sits at bytes 8 to 11, the record size at 12 to 13 and the records from
		// byte 14.
		pos = 0;
		//헤더..
		memFunc.MEM_Skip_S( pFullData , ref pos , 2 + 3 * ((int)nSheetCount+1) + (int)nStartPos );
		// The count is stored as 32 bits but cast to ushort, so only its low 16 bits are kept.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S( pFullData , ref pos );
		pRecordSize = memFunc.MEM_ReadUint16_S( pFullData , ref pos );

		ppGameData = new byte[ pRecordCount*pRecordSize ];

		// Copies exactly count * size bytes, starting right after the 6-byte sheet header.
		System.Buffer.BlockCopy( pFullData , pos , ppGameData , 0 , pRecordCount * pRecordSize );

		// The MAC uses byBitmask, so LoadGameData must already have set it; CheckValid recomputes
		// with the same key and length.
		pMAC = memFunc.MakeMAC( ppGameData , pRecordCount*pRecordSize , byBitmask );

		return true;		
	}


	#region LoadText
	public bool MEMORYTEXT_Create()
	{
		// Independent of Create: it loads a different file and touches neither EXCELDATA_pData nor
		// the MAC state.
		return EXCELDATA_LoadMemoryText( strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}
	
	public string MEMORYTEXT_GetText(int nIndex)
	{
		if ( nIndex < MEMORYTEXT_nRecordCount )
		{
			return EXCELDATA_GetMemoryText( MEMORYTEXT_pData, nIndex );
		}
		return null;
	}

	/// <summary>
	/// Entry offsets are 3-byte absolute positions in pData, stored from byte 4, after the uint32
	/// count. Entry nIndex runs from offset nIndex up to offset nIndex + 1; for nIndex 1 the
	/// offsets are read at bytes 7 and 10.
	/// </summary>
	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		int nPos		= 4 + nIndex * 3;
		int nNextPos	= 4 + (nIndex + 1) * 3;
		int nCount	= 0;
		int tempCount;
		
		int nFirst	= (int)memFunc.MEM_ReadUint24(pData, nPos);
		int nNext		= (int)memFunc.MEM_ReadUint24(pData, nNextPos);
		
		
		//첫번째 줄에서만
		if(nIndex == 0)  nFirst += 2;
		
		// Byte length of the entry; for entry 0 the two skipped bytes aren't counted. An odd count
		// loses its last byte when halved into chars.
		nCount = nNext - nFirst;
			
		// The entry's bytes are copied as raw UTF-16 code units into chars. For example, 6 bytes
		// fill the 3 chars of the array.
		char[] ret = new char[nCount / 2];
		System.Buffer.BlockCopy(pData , nFirst , ret , 0 , ret.Length * 2);
		
		
		//앞애만 읽기 cut [\r\n]
		tempCount = 0;
		// Scans for the first carriage return. With none, tempCount ends at ret.Length and the
		// whole entry is kept. For example, "ab\r\n" as 4 chars gives tempCount 2 and returns
		// "ab".
		for(tempCount = 0 ; tempCount < ret.Length; tempCount++){
			if(ret[tempCount] == '\r')break;
		}
		
		char[] realret = new char[tempCount];
		// Copies tempCount chars, at 2 bytes each, from the start of ret.
		System.Buffer.BlockCopy(ret , 0 , realret , 0 , (realret.Length * 2));
		
		return new string(realret);
	}




	bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int		nFileSize, nFilePos;
		byte[]	pFileData = null;
		ppData = null;
		nFilePos = 0;

		nFileSize = EXCELDATA_LoadFullFile(pName, out pFileData);

		if(nFileSize < 0)
		{
			return false;
		}
		
		// The file bytes go into a new array of the same size, so MEMORYTEXT_pData is not the
		// buffer returned by the loader.
		ppData = new byte[ nFileSize ];
		System.Buffer.BlockCopy( pFileData , 0 , ppData , 0 , nFileSize );
		nFilePos = 0;
		
		// Reads the first four bytes as the entry count and keeps its low 16 bits. It reads from
		// pFileData, which holds the same bytes as ppData.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pFileData, ref nFilePos);

		return true;
	}
	#endregion





	/// <summary>
	/// Fetches the TextAsset at "Data/" + pName from AssetBundleManager and returns its bytes
	/// copied into a new array; the return value is that array's length.
	/// </summary>
	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		// The as cast yields null when the returned object isn't a TextAsset, and reading ta.bytes
		// then throws a NullReferenceException.
		TextAsset ta = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		Stream ins = new MemoryStream(ta.bytes);
		ppData = null;
		var len = (int)ins.Length;
		ppData = new byte[len];
		var idx = 0;
		// Copies one byte per ReadByte call until the stream position reaches its length, so idx
		// ends equal to len.
		while (ins.Position < ins.Length)
		{
			ppData[idx] = (byte)ins.ReadByte();
			idx++;
		}
		ins.Close();

		return len;

	}

}
