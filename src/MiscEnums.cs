// 여러 화면이 함께 쓰는 작은 열거형들.

// 내 플레이어 정보의 인덱스로만 쓰인다 (PlayerManager.m_PlayerInfo)
public enum eCHARACTER_TYPE { eMAX = PlayerManager.MYPLAYER_INDEX }

// 소환수 등급(별 개수). NpcProp.Grade 값과 같다.
public enum eGRADE { eONE_STAR = 1, eTWO_STAR, eTHREE_STAR, eFOUR_STAR, eFIVE_STAR }

// 스테이지 로비 미니샵 슬롯 순서 (bMiniShopBuy 인덱스, 마지막은 자동 스킬)
public enum eBUFF_MINISHOP_ITEM_TYPE { eBuffAtk, eBuffHp, eBuffSpeed, eActiveSkill }

// 동기 대전에서 m_PlayerInfo 인덱스: 나 0, 상대 1
public enum eSYNC_USERTYPE { eMINE, eOPPONENT }

// 스킬 테이블 TARGET_CHASE 값
public enum eTargetChase { eNONETRACE = 0, eTRACE = 1 }

// 링크 스킬은 2성~5성 옵션 하나씩
public enum eSUMMON_LINK_SKILL_TYPE { LINK_SKILL_MAX = 4 }

// 던전 입장 패킷의 미니샵 버프 순서 (bMiniShopBuy 인덱스)
public class Item
{
	public enum SHOP_CATEGORY { HP_RECOVERY, DAMAGE_AMPLIFICATION, GOLD_GAIN, AUTO }
}

namespace syraVex
{
	// 펫 슬롯 안의 자리 (요청의 slot_index)
	public enum ePET_SLOT_INDEX { FIRST, SECOND, THIRD }

	// DsSeason 키
	public enum SeasonType { PVP = 1 }
}

// 상점 구매 정보 키 (PlayerInfo.myShopPurchaseDic, 스탯 상점 번호 101~ 과 같은 번호)
public class SHOP_PURCHASE_DATA
{
	public enum eINDEX : uint { ATTACK_RATIO = 101, SKILL_DAMAGE = 102 }
}
