/*
 * Maps each eTYPE key to a fixed Korean UI string through one switch in GetString, and callers get
 * back the literal to put on a label. Nothing is loaded or cached, so each call just returns a
 * compile-time constant. Keys without a case fall through to an empty string, including NONE and
 * MAX. Adding an enum member without a matching case therefore gives blank text rather than an
 * error.
 */
using UnityEngine;

public static class TempUIText
{
	/// <summary>
	/// Members count up from NONE = 0, so inserting one in the middle shifts the integer value of
	/// every later member.
	/// </summary>
	public enum eTYPE
	{
		/// <summary>
		/// NONE has no case in GetString and maps to an empty string.
		/// </summary>
		NONE = 0,
		BACK,
		MAKING,
		TOUGHEN,
		DECOMPOSITION,
		TALK,
		QEUST,
		TEST_TALK_MESSAGE,
		TEST_TALK_DIALOGIST_NAME,
		SORT,
		WAREHOUSE,
		BUTTON_DETAIL_VIEW,
		DECOMPOSITION_TITLE,
		DECOMPOSITION_MESSAGE,
		REGISTRATION,
		COMPARISON,
		CLOSE,
		TEMP_ITEM_NAME,
		TEMP_PROPERTIES_VALUE,
		TEMP_OPTION,
		POPUP_YES,
		POPUP_NO,
		TEMP_DECOMPOSITION_POPUP_TITLE,
		TEMP_DECOMPOSITION_POPUP_MESSAGE,
		TEMP_DECOMPOSITION_POPUP_SUCCESS_TITLE,
		TEMP_DECOMPOSITION_POPUP_SUCCESS_MESSAGE,
		POPUP_CONFIRMATION,
		TOUGHEN_TITLE,
		TOUGHEN_MESSAGE,
		MATERIAL,
		/// <summary>
		/// This key and the next have no case in GetString, so both return an empty string.
		/// </summary>
		TEMP_TOUGHEN_POPUP_SUCCESS_TITLE,
		TEMP_TOUGHEN_POPUP_SUCCESS_MESSAGE,
		CLEAR,
		TEMP_TOUGHEN_POPUP_TITLE,
		TEMP_TOUGHEN_POPUP_MESSAGE,
		TOUCH,
		PROMOTION,
		PROMOTION_TITLE,
		COMMISSION_MESSAGE,
		TEMP_PROMOTION_POPUP_TITLE,
		TEMP_PROMOTION_POPUP_MESSAGE,
		TEMP_PROMOTION_RESULT_PROPERTIES,
		TEMP_PROMOTION_RESULT_OPTION,
		TOGGLE_WEAPON,
		TOGGLE_ADMINICLE,
		TOGGLE_HELMET,
		TOGGLE_CHEST,
		TOGGLE_GLOVES,
		TOGGLE_PANTS,
		TOGGLE_SHOES,
		TOGGLE_ETC,
		TEMP_MAKING_POPUP_TITLE,
		TEMP_MAKING_POPUP_MESSAGE,
		TEMP_RAID_PUB_TITLE,
		TEMP_RAID_READY,
		TEMP_RAID_PUB_RANKING,
		TEMP_RAID_PUB_TALK,
		TEMP_RAID_PUB_QUEST,
		TEMP_RAID_PUB_DIALOGISTNAME,
		TEMP_RAID_PUB_MESSAGE,
		TEMP_RAID_PUB_NPC_0,
		TEMP_RAID_READY_MAKE_ROOM,
		TEMP_RAID_READY_QUICK_ENTER,
		EQUIP,
		CLEAR2,
		TEMP_RAID_1ST_DUNGEON,
		TEMP_RAID_2ND_DUNGEON,
		TEMP_RAID_3RD_DUNGEON,
		TEMP_RAID_4TH_DUNGEON,
		TEMP_RAID_INVITE,
		TEMP_RAID_MATCHING_START,
		TEMP_RAID_START,
		TEMP_RAID_PARTY_MASTER,
		/// <summary>
		/// MAX is the last member, one past the final text key, and has no case, so GetString(MAX)
		/// returns an empty string.
		/// </summary>
		MAX,
	}

	/// <summary>
	/// Returns the literal for p_eType from the switch. A cast with no matching member, such as
	/// (eTYPE)999, matches no case and returns string.Empty, never null.
	/// </summary>
	static public string GetString( eTYPE p_eType )
	{
		// Default returned when no case matches.
		string result = string.Empty;

		switch( p_eType )
		{
		case eTYPE.BACK:										result = "나가기";													break;
		case eTYPE.DECOMPOSITION:								result = "분해";													break;
		case eTYPE.MAKING:										result = "제작";													break;
		case eTYPE.TOUGHEN:										result = "강화";													break;
		case eTYPE.TALK:										result = "대화";													break;
		case eTYPE.QEUST:										result = "퀘스트";													break;
		// Embedded \n sequences force explicit line breaks in the returned text.
		case eTYPE.TEST_TALK_MESSAGE:							result = "어머~♡\n강화 할꺼야? 아니면 분해 할꺼야? 내가 오늘 널 조립해 줄수도 있는데?";	break;
		case eTYPE.TEST_TALK_DIALOGIST_NAME:					result = "[대장장이]";											break;
		case eTYPE.WAREHOUSE:									result = "창고";													break;
		case eTYPE.SORT:										result = "정렬";													break;
		case eTYPE.BUTTON_DETAIL_VIEW:							result = "상세보기";												break;
		case eTYPE.DECOMPOSITION_TITLE:							result = "아이템 분해하기";											break;
		case eTYPE.DECOMPOSITION_MESSAGE:						result = "분해 아이템을\n선택하여 주세요.";						break;
		case eTYPE.REGISTRATION:								result = "등록";													break;
		case eTYPE.COMPARISON:									result = "비교";													break;
		case eTYPE.CLOSE:										result = "닫기";													break;
		// TEMP_ keys like this return fixed sample values, and the numbers in these strings are
		// literals rather than anything computed from item data.
		case eTYPE.TEMP_ITEM_NAME:								result = "좋은 검 +5";												break;
		case eTYPE.TEMP_PROPERTIES_VALUE:						result = "물리공격력:100~200(+200)";								break;
		case eTYPE.TEMP_OPTION:									result = "적중:1.8%\n크리티컬:5%\n태형 몬스터 추가 피해:900";		break;
		case eTYPE.POPUP_YES:									result = "예"; 														break;
		case eTYPE.POPUP_NO:									result = "아니요";													break;
		case eTYPE.TEMP_DECOMPOSITION_POPUP_TITLE:				result = "분해 확인 팝업";											break;
		case eTYPE.TEMP_DECOMPOSITION_POPUP_MESSAGE:			result = "아이템을 분해하시겠습니까?\n한번 분해된 아이템은\n복구되지 않습니다.";	break;
		case eTYPE.TEMP_DECOMPOSITION_POPUP_SUCCESS_TITLE:		result = "분해 성공";												break;
		case eTYPE.TEMP_DECOMPOSITION_POPUP_SUCCESS_MESSAGE:	result = "아무게 재료가 나왔습니다.";								break;
		case eTYPE.POPUP_CONFIRMATION:							result = "확인";													break;
		case eTYPE.TOUGHEN_TITLE:								result = "아이템 강화";												break;
		// TOUGHEN_MESSAGE returns the same text as POPUP_CONFIRMATION, but the two cases are
		// separate, so editing one leaves the other unchanged.
		case eTYPE.TOUGHEN_MESSAGE:								result = "확인";													break;
		case eTYPE.MATERIAL:									result = "재료";													break;
		case eTYPE.CLEAR:										result = "해제";													break;
		// Same text as TOUGHEN_TITLE, but a separate case that must be edited on its own.
		case eTYPE.TEMP_TOUGHEN_POPUP_TITLE:						result = "아이템 강화";												break;
		case eTYPE.TEMP_TOUGHEN_POPUP_MESSAGE:					result = "아이템을 강화하시겠습니까?\n재료 아이템은\n복구되지 않습니다.";		break;
		case eTYPE.TOUCH:								result = "- 화면을 터치하세요 -";								break;
		case eTYPE.PROMOTION:							result = "등급 상승";											break;
		case eTYPE.PROMOTION_TITLE:						result = "아이템 등급 상승";									break;
		case eTYPE.COMMISSION_MESSAGE:					result = "수수료 : ";											break;
		case eTYPE.TEMP_PROMOTION_POPUP_TITLE:			result = "아이템 등급 상승";									break;
		case eTYPE.TEMP_PROMOTION_POPUP_MESSAGE:			result = "아이템을 등급 상승\n하시겠습니까?\n새로운 아이템으로 변경됩니다.";	break;
		case eTYPE.TEMP_PROMOTION_RESULT_PROPERTIES:		result = "물리 공격력 : 200 ~ 400";								break;
		case eTYPE.TEMP_PROMOTION_RESULT_OPTION:			result = "적중 : 1.8%\n크리티컬 : 5%\n대형 몬스터 추가 피해 : 900";		break;
		// Toggle labels put \n between their two characters, so each returns two one-character
		// lines.
		case eTYPE.TOGGLE_WEAPON:						result = "무\n기";												break;
		case eTYPE.TOGGLE_ADMINICLE:						result = "보\n조";												break;
		case eTYPE.TOGGLE_HELMET:						result = "투\n구";												break;
		case eTYPE.TOGGLE_CHEST:							result = "상\n의";												break;
		case eTYPE.TOGGLE_GLOVES:						result = "장\n갑";												break;
		case eTYPE.TOGGLE_PANTS:							result = "하\n의";												break;
		case eTYPE.TOGGLE_SHOES:							result = "신\n발";												break;
		case eTYPE.TOGGLE_ETC:							result = "기\n타";												break;
		case eTYPE.TEMP_MAKING_POPUP_TITLE:				result = "아이템 제작";											break;
		case eTYPE.TEMP_MAKING_POPUP_MESSAGE:			result = "아이템을 제작하시겠습니까?\n소비된 재료는 복구되지\n않습니다.";		break;
		case eTYPE.TEMP_RAID_PUB_TITLE:					result = "주점";													break;
		case eTYPE.TEMP_RAID_READY:						result = "레이드 준비";											break;
		case eTYPE.TEMP_RAID_PUB_RANKING:				result = "순위 보기";												break;
		case eTYPE.TEMP_RAID_PUB_TALK:					result = "맥주? 진? 주문만 하세요.";								break;
		case eTYPE.TEMP_RAID_PUB_QUEST:					result = "부탁드릴게 하나 있어요.";								break;
		case eTYPE.TEMP_RAID_PUB_DIALOGISTNAME:			result = "[로젠타]";												break;
		case eTYPE.TEMP_RAID_PUB_MESSAGE:				result = "같이 탐험할 동료를 찾으신다면 저쪽 테이블로 가보세요\n그 전에 저랑 한잔 어때요?";	break;
		// Returns the same name as TEMP_RAID_PUB_DIALOGISTNAME.
		case eTYPE.TEMP_RAID_PUB_NPC_0:					result = "[로젠타]";												break;
		case eTYPE.TEMP_RAID_READY_MAKE_ROOM:			result = "방 생성";												break;
		case eTYPE.TEMP_RAID_READY_QUICK_ENTER:			result = "빠른 입장";												break;
		// [FF8C24] opens and [-] closes an NGUI color tag around the text. The spaces between the
		// two characters are part of the string and spread them apart.
		case eTYPE.EQUIP:								result = "[FF8C24]장        착[-]";									break;
		// Same markup as EQUIP with a different color, and distinct from the plain text returned
		// for CLEAR.
		case eTYPE.CLEAR2:								result = "[FF0000]해        제[-]";									break;
		case eTYPE.TEMP_RAID_1ST_DUNGEON:				result = "아귀의 방";												break;
		case eTYPE.TEMP_RAID_2ND_DUNGEON:				result = "만펠하임 설원";											break;
		case eTYPE.TEMP_RAID_3RD_DUNGEON:				result = "전갈왕의 궁전";											break;
		case eTYPE.TEMP_RAID_4TH_DUNGEON:				result = "스마우그의 둥지";											break;
		case eTYPE.TEMP_RAID_INVITE:					result = "친구 초대";												break;
		case eTYPE.TEMP_RAID_MATCHING_START:			result = "매칭 시작";												break;
		case eTYPE.TEMP_RAID_START:						result = "시작";													break;
		case eTYPE.TEMP_RAID_PARTY_MASTER:				result = "파티장";													break;
		}

		return result;
	}
}
