using System.Collections.Generic;
using UnityEngine;

public interface ISummonAbilities
{
	/// <summary>
	/// The dictionary is keyed by int, and each key maps to a list of slot data.
	/// </summary>
	void Initialize( Dictionary<int, List<SummonSlotData>> dicSummonSlotGroup );
	void Reset();																				// 전투 시작시 초기화 해줄 내용이다 (전부다 초기화한다고 가정)
	Dictionary<int, SummonAbility> GetEquipSummons();									// 현재 장착중인 소환수 슬롯 반환
	void AddSummon(SummonData kSummonData, NpcInfo.NpcProp kNpcProp);					// 소환수를 인게임에 추가한다.

	/// <summary>
	/// bEquip defaults to true, so a call without the flag passes true.
	/// </summary>
	void EquipSummon( CharacterBase kSummonBase, bool bEquip = true );					// 추가된 소환수를  장착한다

	void SummonGradeUp(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData);	// 소환수의 옵션을 변경
	void ReloadAllSummonAbility();														// 전부다 갱신한다.
	void ResetAllSummonConsumableAbility();												// 포션들을 초기화한다.

	void AdditiveSummonAbility(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData);		// 추가 효과

	// for battleControl
	SummonAbility GetSummonAbility( int nIndex );												// SlotIndex를 지닌 SummonAbility를 반환

	SummonAbilityData GetSummonAbilityData();													// 입력된 소환 데이터를 반환

	/// <summary>
	/// fValue is passed by ref and is modified in place, so the caller's variable holds the
	/// adjusted value.
	/// </summary>
	void AdditiveCharBuff(ref double fValue, ESummonAbilityCharBuff eCode);						// 캐릭터버프 관련 전체 코드중 사용가능한것들

	/// <summary>
	/// This has the same in-place ref contract as AdditiveCharBuff, but keyed by in-game buff
	/// codes.
	/// </summary>
	void AdditiveInGameBuff(ref double fValue, ESummonAbilityInGameBuff eCode);					// 인게임 버프 관련 전체 코드중 사용하는 것들 

	/// <summary>
	/// A bool result lets callers branch on whether a potion was used.
	/// </summary>
	bool UseConsumableAbility();																// 포션 사용

	/// <summary>
	/// The code is a plain int, not an EPotionCode, so any number can be passed.
	/// </summary>
	bool UseAbility( int nPosionCode );															// 포션 코드로 물약을 사용한다.

	bool CheckHpAll();																			// 주기적으로 실행될 함수이다.

	void OnSummonDown( NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData );			// 캐릭터가 다운되었을때

	List<SummonData> GetEquipSummonData();														// 장착한 소환 데이터 리스트를 반환

	void SendSummonAbillityInfo();																// 소환 정보 갱신후  UserSites.summons에 결과 갱신 사이트는 따로 호출해 줘야 한다.	

	List<SummonAbility> GetEquipSummonAbility();													// 소환수 SummonAbility 리스트를 반환한다. (인벤토리 아이템 UI 슬롯 세팅에 사용)
	/// <summary>
	/// The parameterless overload and the index overload are separate members. Implementers must
	/// provide both.
	/// </summary>
	void SyncPlayerSummonListWithDicSummons();
	void SyncPlayerSummonListWithDicSummons( int nPetIndex );									// dicSummon의 정보와 playerSummonList간 차이를 없앤다. 등록은 장착된 애만
}
