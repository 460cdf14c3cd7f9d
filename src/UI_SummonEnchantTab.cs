/*
 * Drives the summon enchant tab: it shows a summon's current enchant level, attack, defence and HP
 * beside the values after one more enchant, and the gold and enchant stones needed against what
 * the player owns. Initialize caches the labels, writes their localised captions and hides the
 * tab. SetActiveEnchantTabActive shows or hides the tab and, for a valid summon index, calls
 * SetEnchantInfo. That fills the stat blocks and stores the next costs in NextEnchantGoldCost and
 * NextEnchantStoneCost. IsEnchantUpButtonOn and CheckEnchantUp compare the player's funds with
 * those stored costs, so they reflect the summon last passed to SetEnchantInfo.
 */
using UnityEngine;
using ObteVex;

public class UI_SummonEnchantTab : MelveLin
{
	private Transform m_TrEnchantTab;
	private UI_SummonInfo m_SummonInfo;

	private GameObject m_GoEnchantLavelInfo;
	private Transform m_TrNowLevelInfo;
	private UILabel m_LbNowLevel;
	private UILabel m_LbNowAttack;
	private UILabel m_LbNowDefense;
	private UILabel m_LbNowHp;

	private Transform m_TrAfterLevelInfo;
	private UILabel m_LbAfterLevel;
	private UILabel m_LbAfterAttack;
	private UILabel m_LbAfterDefense;
	private UILabel m_LbAfterHp;

	private UILabel m_LbRequireGoldCost;
	private UILabel m_LbRequireStoneCost;

	/// <summary>
	/// Costs of the next enchant for the summon last shown; Initialize resets them to 0, so before
	/// any SetEnchantInfo call the funds checks compare against zero.
	/// </summary>
	public double NextEnchantGoldCost = 0;
	public float NextEnchantStoneCost = 0;


	public void Initialize()
	{
		EnchantTabInit();
	}

	protected override void Destroy()
	{
	}

	void EnchantTabInit()
	{
		m_SummonInfo = null;
		NextEnchantGoldCost = 0;
		NextEnchantStoneCost = 0;


		// Each part finds its labels by fixed child paths under this object, so the prefab layout
		// must match these names.
		EnchantAbilityInit();
		RequireGoldInit();
		RequireStoneInit();

		// The tab starts hidden until SetActiveEnchantTabActive turns it on.
		SetGameObjectActive(this.gameObject, false);
	}

	void EnchantAbilityInit()
	{
		m_TrNowLevelInfo = this.transform.Find("EnchantLevelInfo/NowLevelInfo").transform;
		UILabel lb_InfoSubTitle = m_TrNowLevelInfo.Find("Lb_InfoSubTitle").GetComponent<UILabel>();
		// Captions come from CDataManager.m_LocalText by key; the value labels cached below are
		// filled later by SetEnchantAbility.
		lb_InfoSubTitle.text = CDataManager.m_LocalText["BeforeEnchant"];
		UILabel lb_LevelName = m_TrNowLevelInfo.Find("Level/Lb_LevelName").GetComponent<UILabel>();
		lb_LevelName.text = CDataManager.m_LocalText["EnchantLevel"];
		UILabel lb_AttackName = m_TrNowLevelInfo.Find("Attack/Lb_AttackName").GetComponent<UILabel>();
		lb_AttackName.text = CDataManager.m_LocalText["CharacterBaseAttack"];
		UILabel lb_DefenseName = m_TrNowLevelInfo.Find("Defense/Lb_DefenseName").GetComponent<UILabel>();
		lb_DefenseName.text = CDataManager.m_LocalText["CharacterBaseDefense"];
		UILabel lb_HpName = m_TrNowLevelInfo.Find("Hp/Lb_HpName").GetComponent<UILabel>();
		lb_HpName.text = CDataManager.m_LocalText["BaseStatus_hp"];

		m_LbNowLevel = m_TrNowLevelInfo.Find("Level/Lb_Level").GetComponent<UILabel>();
		m_LbNowAttack = m_TrNowLevelInfo.Find("Attack/Lb_Attack").GetComponent<UILabel>();
		m_LbNowDefense = m_TrNowLevelInfo.Find("Defense/Lb_Defense").GetComponent<UILabel>();
		m_LbNowHp = m_TrNowLevelInfo.Find("Hp/Lb_Hp").GetComponent<UILabel>();

		// The after block uses the same child names as the current block, but only its subtitle
		// caption is set here.
		m_TrAfterLevelInfo = this.transform.Find("EnchantLevelInfo/AfterLevelInfo").transform;
		UILabel lb_InfoSubTitle2 = m_TrAfterLevelInfo.Find("Lb_InfoSubTitle").GetComponent<UILabel>();
		lb_InfoSubTitle2.text = CDataManager.m_LocalText["AfterEnchant"];

		m_LbAfterLevel = m_TrAfterLevelInfo.Find("Level/Lb_Level").GetComponent<UILabel>();
		m_LbAfterAttack = m_TrAfterLevelInfo.Find("Attack/Lb_Attack").GetComponent<UILabel>();
		m_LbAfterDefense = m_TrAfterLevelInfo.Find("Defense/Lb_Defense").GetComponent<UILabel>();
		m_LbAfterHp = m_TrAfterLevelInfo.Find("Hp/Lb_Hp").GetComponent<UILabel>();
	}

	void RequireGoldInit()
	{
		Transform _goldPanel = this.transform.Find("RequireGold").transform;
		UILabel lb_RequireGoldName = _goldPanel.Find("Lb_EnchantGoldName").GetComponent<UILabel>();
		lb_RequireGoldName.text = CDataManager.m_LocalText["RequireGoldCost"];
		m_LbRequireGoldCost = _goldPanel.Find("RequireEnchantGold/Lb_EnchantGoldCost").GetComponent<UILabel>();
	}

	void RequireStoneInit()
	{
		Transform _stonePanel = this.transform.Find("RequireEnchantStone").transform;
		UILabel lb_RequireStoneName = _stonePanel.Find("Lb_EnchantStoneName").GetComponent<UILabel>();
		lb_RequireStoneName.text = CDataManager.m_LocalText["RequireStoneCost"];
		m_LbRequireStoneCost = _stonePanel.Find("RequireEnchantStone/Lb_EnchantStoneCost").GetComponent<UILabel>();
	}

	public void SetActiveEnchantTabActive( int kSummonIndex, bool kActive)
	{
		// Visibility is applied first, so hiding works even when kSummonIndex is -1.
		if (this.gameObject.activeSelf != kActive)
		{
			SetGameObjectActive(this.gameObject, kActive);
		}

		// Hiding, or an index of -1, returns before any summon data is read.
		if (!kActive || kSummonIndex == -1)
			return;


		NpcInfo.NpcProp targetSummonProp = null;
		targetSummonProp = NpcManager.instance.m_PlayerSummonProp[kSummonIndex];

		SetEnchantInfo( targetSummonProp );
	}

	public void SetEnchantInfo( NpcInfo.NpcProp nSummonProp )
	{
		SetEnchantAbility( nSummonProp );
		SetEnchantGoldPrice( nSummonProp );
		SetEnchantStonePrice( nSummonProp );
	}

	void SetEnchantAbility( NpcInfo.NpcProp nSummonProp )
	{
		// The content index is shifted by 1 to form the level part of the lookup key.
		int targetLevel = nSummonProp.Summon_nContentIndex + 1;

		int targetSummonGrade = nSummonProp.Grade;

		// A grade of 0 is looked up as grade 1.
		if (targetSummonGrade == 0)
		{
			targetSummonGrade = 1;
		}
		// Each grade takes a block of 1000 keys: grade 3 with content index 4 gives (3 - 1) * 1000
		// + 5 = 2005, and grade 0 or 1 with index 0 gives 1.
		int targetLevelKey =  (targetSummonGrade - 1) * 1000 + targetLevel;
		
		int targetIndex = (int)NpcManager.instance.m_SummonDataIndexs[(uint)targetLevelKey];

		int nowEnchantLevel = nSummonProp.Summon_EnchantLevel;
		int nowEnchantLevelMax = nSummonProp.Summon_EnchantLevelMax;

		m_LbNowLevel.text = string.Format("{0} {1}", CDataManager.m_LocalText["Plus"], nowEnchantLevel);

		// The after values are computed from the NpcManager values at targetIndex, with the next
		// enchant level and the grade, while the current labels show the summon's own Npc_ values.
		float nowAttackValue = NpcManager.instance.SummonAttackValue(nSummonProp, targetIndex);
		float nextAttackValue = HeroMedalLvUpFactorData.GetEnchantUpAbilityAttack(nowAttackValue, nowEnchantLevel + 1, targetSummonGrade);

		// Shown values are floored and then passed through NumToUnitStr.
		m_LbNowAttack.text = string.Format("{0}", UI_Menu.NumToUnitStr(Mathf.Floor(nSummonProp.Npc_AttackValue)));

		float nowDefenseValue = NpcManager.instance.SummonDefenseValue(nSummonProp, targetIndex);
		float nextDefenseValue = HeroMedalLvUpFactorData.GetEnchantUpAbilityDefense(nowDefenseValue, nowEnchantLevel + 1, targetSummonGrade);
		m_LbNowDefense.text = string.Format("{0}", UI_Menu.NumToUnitStr(Mathf.Floor(nSummonProp.Npc_DefenseValue)));

		float nowHpValue = NpcManager.instance.SummonHpValue(nSummonProp, targetIndex);
		float nextHpValue = HeroMedalLvUpFactorData.GetEnchantUpAbilityHP(nowHpValue, nowEnchantLevel + 1, targetSummonGrade);
		m_LbNowHp.text = string.Format("{0}", UI_Menu.NumToUnitStr(Mathf.Floor(nSummonProp.Npc_HPValue)));

		// Below the cap the after block shows level + 1 and the computed stats; at or above the
		// cap every after label shows the Max text.
		if (nowEnchantLevel < nowEnchantLevelMax)
		{
			m_LbAfterLevel.text = string.Format("{0} {1}", CDataManager.m_LocalText["Plus"], nowEnchantLevel + 1);
			m_LbAfterAttack.text = string.Format("{0}", UI_Menu.NumToUnitStr(Mathf.Floor(nextAttackValue)));
			m_LbAfterDefense.text = string.Format("{0}", UI_Menu.NumToUnitStr(Mathf.Floor(nextDefenseValue)));
			m_LbAfterHp.text = string.Format("{0}", UI_Menu.NumToUnitStr(Mathf.Floor(nextHpValue)));
		}
		else
		{
			m_LbAfterLevel.text = string.Format("{0}", CDataManager.m_LocalText["Max"]);
			m_LbAfterAttack.text = string.Format("{0}", CDataManager.m_LocalText["Max"]);
			m_LbAfterDefense.text = string.Format("{0}", CDataManager.m_LocalText["Max"]);
			m_LbAfterHp.text = string.Format("{0}", CDataManager.m_LocalText["Max"]);
		}
	}

	void SetEnchantGoldPrice( NpcInfo.NpcProp nSummonProp )
	{
		PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		// The cost is for level Summon_EnchantLevel + 1 and is kept in NextEnchantGoldCost for
		// CheckEnchantUp.
		double nextEnchantGoldCost = HeroMedalLvUpFactorData.GetEnchantRequireGoldPrice(nSummonProp.Summon_EnchantLevel + 1);

		NextEnchantGoldCost = nextEnchantGoldCost;

		m_LbRequireGoldCost.text = string.Format("{0} / {1}", UI_Menu.NumToUnitStr(nextEnchantGoldCost), UI_Menu.NumToUnitStr(playerInfo.gold));
		// The label reads cost / owned; with a cost of 1200 and 800 gold owned, it turns from
		// white to grey (98, 98, 98) because 800 < 1200.
		m_LbRequireGoldCost.color = new Color32(255, 255, 255, 255);
		if (playerInfo.gold < NextEnchantGoldCost)
		{
			m_LbRequireGoldCost.color = new Color32(98, 98, 98, 255);
		}
	}

	void SetEnchantStonePrice( NpcInfo.NpcProp nSummonProp )
	{
		PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
		float nextEnchantStoneCost = HeroMedalLvUpFactorData.GetEnchantRequireStonePrice(nSummonProp.Summon_EnchantLevel + 1);

		NextEnchantStoneCost = nextEnchantStoneCost;

		// Unlike gold, stone values are printed as raw numbers without NumToUnitStr.
		m_LbRequireStoneCost.text = string.Format("{0} / {1}", (nextEnchantStoneCost), (playerInfo.EnchantStone));
		m_LbRequireStoneCost.color = new Color32(255, 255, 255, 255);
		// Same white-or-grey rule as gold, compared with the stored stone cost.
		if (playerInfo.EnchantStone < NextEnchantStoneCost)
		{
			m_LbRequireStoneCost.color = new Color32(98, 98, 98, 255);
		}
	}

	public bool IsEnchantUpButtonOn(int kSummonIndex)
	{
		NpcInfo.NpcProp targetSummonProp = null;
		bool _buttonOn = false;
		targetSummonProp = NpcManager.instance.m_PlayerSummonProp[kSummonIndex];

		// A summon that is not acquired never lights the button, whatever the funds.
		if (targetSummonProp.Summon_Check_Acquire == false)
		{
			return false;
		}

		if (CheckEnchantUp( targetSummonProp ))
			_buttonOn = true;
		
		return _buttonOn;
	}

	public bool CheckEnchantUp(NpcInfo.NpcProp kSummonProp)
	{
		bool _check = false;

		PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

		// All three must hold: enough gold, enough stones, and an enchant level still below its
		// maximum. The costs used are the stored fields, not recomputed for kSummonProp.
		if (playerInfo.gold >= NextEnchantGoldCost && playerInfo.EnchantStone >= NextEnchantStoneCost &&
			kSummonProp.Summon_EnchantLevel < kSummonProp.Summon_EnchantLevelMax)
		{
			_check = true;
		}

		return _check;
	}

	void SetGameObjectActive(GameObject gameObject, bool kActive)
	{
		// A null object is ignored, and SetActive is called only when the state actually changes.
		if (gameObject == null)
			return;

		if (gameObject.activeSelf != kActive)
		{
			gameObject.SetActive(kActive);
		}
	}
}
