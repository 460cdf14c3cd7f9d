using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 플레이어 캐릭터 모델을 만들고 장비 파츠(아이템 모델)를 붙인다.
/// UI용 모델은 PlayerInfo.equipedItems를 건드리지 않는다 (게임 중 모델의 파츠를 지우지 않도록).
/// </summary>
public static class CharacterFactory
{
	private const string CHARACTER_PATH = "Character/";

	public static GameObject CreateCharacter(PlayerInfo kInfo, SceneManager.eMAP_CREATE_TYPE eType)
	{
		GameObject kPrefab = Resources.Load(CHARACTER_PATH + kInfo.jobType, typeof(GameObject)) as GameObject;
		GameObject kObj = kPrefab != null ? Object.Instantiate(kPrefab) : new GameObject(kInfo.jobType.ToString());
		if (kObj.GetComponent<KSAnimation>() == null)
			kObj.AddComponent<KSAnimation>();
		// 플레이어는 충돌체를 가진다. 충돌체가 먼저 있어야 CharacterBase 가 데미지 숫자를 붙인다.
		if (kObj.GetComponent<CapsuleCollider>() == null)
			kObj.AddComponent<CapsuleCollider>();
		CharacterBase kChar = kObj.GetComponent<CharacterBase>();
		if (kChar == null)
			kChar = kObj.AddComponent<CharacterBase>();
		kChar.SetCharType(kInfo.jobType);
		if (kChar.damageCalculationData == null)
		{
			kChar.damageCalculationData = new DamageCalculationData(kChar);
			kChar.damageCalculationData.SetCharacterInitAbility((int)kInfo.level, kChar.m_BuffController, kInfo, kInfo.m_ItemStatus);
		}
		// 플레이어의 소환수 능력치 (소환수 창과 전투가 읽습니다).
		kChar.SummonAbilities = SummonAbilityFactory.Instance.Create(kChar);
		for (int i = 0; i < NpcManager.instance.m_PlayerSummonProp.Count; ++i)
			kChar.SummonAbilities.AddSummon(NpcManager.instance.m_PlayerSummonList[i], NpcManager.instance.m_PlayerSummonProp[i]);
		// 플레이어는 자동 전투 AI를 가진다 (SetCharOption이 AutoAI를 찾는다).
		if (eType != SceneManager.eMAP_CREATE_TYPE.UI && kObj.GetComponent<AutoAI>() == null)
			kObj.AddComponent<AutoAI>();
		// 인게임 캐릭터의 길 안내 표시 (컷신이 끝나면 다시 켭니다).
		if (eType == SceneManager.eMAP_CREATE_TYPE.IN_GAME)
		{
			kInfo.naviObj = new GameObject("Navi");
			kInfo.naviObj.transform.parent = kObj.transform;
		}
		if (eType == SceneManager.eMAP_CREATE_TYPE.UI && kObj.GetComponent<CharacterDragRolling>() == null)
			kObj.AddComponent<CharacterDragRolling>();
		if (kInfo.equipedItems == null)
			kInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
		EquipAllParts(kObj, kInfo, eType);
		return kObj;
	}

	public static void EquipAllParts(GameObject kObj, PlayerInfo kInfo, SceneManager.eMAP_CREATE_TYPE eType)
	{
		if (kObj == null || kInfo.curEquipItems == null || kInfo.curEquipItems.m_dicItems == null)
			return;
		foreach (KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> kPair in kInfo.curEquipItems.m_dicItems)
			if (kPair.Value != null)
				EquipParts(kInfo, kObj, kPair.Value, kPair.Key, eType);
	}

	// 같은 부위의 이전 파츠는 지우고 새 아이템 모델을 붙인다.
	public static void EquipParts(PlayerInfo kInfo, GameObject kObj, ItemData kItem, ItemData.eITEM_SUB_KIND eSubKind, SceneManager.eMAP_CREATE_TYPE eType)
	{
		if (kObj == null || kItem == null)
			return;
		bool bKeep = eType != SceneManager.eMAP_CREATE_TYPE.UI && kInfo.equipedItems != null;
		GameObject kOld;
		if (bKeep && kInfo.equipedItems.TryGetValue(eSubKind, out kOld) && kOld != null && kOld.transform.parent == kObj.transform)
			Object.Destroy(kOld);
		if (string.IsNullOrEmpty(kItem.ModelFileName))
			return;
		GameObject kPrefab = Resources.Load(kItem.ModelFileName, typeof(GameObject)) as GameObject;
		GameObject kPart = kPrefab != null ? Object.Instantiate(kPrefab) : new GameObject(kItem.ModelFileName);
		kPart.transform.parent = kObj.transform;
		kPart.transform.localPosition = Vector3.zero;
		kPart.transform.localRotation = Quaternion.identity;
		if (bKeep)
			kInfo.equipedItems[eSubKind] = kPart;
	}

	// 내 캐릭터의 장비 파츠를 숨기거나 보인다.
	public static void SetHideEquipParts(bool bHide)
	{
		PlayerInfo kInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		if (kInfo.equipedItems == null)
			return;
		foreach (GameObject kPart in kInfo.equipedItems.Values)
			if (kPart != null)
				kPart.SetActive(!bHide);
	}
}
