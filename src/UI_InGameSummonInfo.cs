/*
 * Drives the summon HUD: three slots for the local player's equipped summons and, for 4v4 PvP, a
 * matching set of three enemy slots. Awake finds each slot's panel, icon, level label and HP and
 * experience sliders by child path and stores them in parallel lists indexed by slot 0 to 2. The
 * enemy lists exist only after Set4v4PvpSummonSlot runs, so the other 4v4 methods depend on that
 * call. A slot in use is drawn at alpha 1, and an empty or dead one at 0.3. Emptying a slot while
 * no pet is equipped hides the whole component, and SetSummonSlot shows it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_InGameSummonInfo : BaseUIComponent
{

    /// <summary>
    /// Own-slot lists are parallel: entry i of each refers to child Summon_slot_i, so they are
    /// filled together and in slot order.
    /// </summary>
    private List<Transform> m_TrSummonSlot;
    public List<Transform> TrSummonSlot { get { return m_TrSummonSlot; } }
    private List<GameObject> m_SummonSlot;
    public List<GameObject> SummonSlot { get { return m_SummonSlot; } }
    private List<UISprite> m_SpSummonIco;
    public List<UISprite> SpSummonIco { get { return m_SpSummonIco; } }
    private List<UILabel> m_LbSummonLevel;
    public List<UILabel> LbSummonLevel { get { return m_LbSummonLevel; } }
    private List<UISlider> m_SlSummonHp;
    public List<UISlider> SlSummonHp { get { return m_SlSummonHp; } }
    private List<UISlider> m_SlSummonExp;
    private List<UISlider> SlSummonExp { get { return m_SlSummonExp; } }
    private List<UIPanel> m_PlSummonInfo;
    private List<UIPanel> PlSummonInfo { get { return m_PlSummonInfo; } }

    //4v4 SummonSlot(Enemy)
    private Transform summonSlotObj;

    /// <summary>
    /// Enemy slot group, hidden at the end of Awake and shown by Set4v4PvpSummonSlotInfo.
    /// </summary>
    private Transform enemySummonSlot;
    private List<UISprite> enemySummonIcon;
    private List<UILabel> enemySummonLevel;
    private List<UISlider> enemySummonHp;
    private List<UISlider> enemySummonExp;
    private List<UIPanel> enemySummonPanel;

    void Awake()
    {
        // The lists must exist before InitSummonSlot appends to them.
        m_TrSummonSlot = new List<Transform>();
        m_PlSummonInfo = new List<UIPanel>();
        m_SummonSlot = new List<GameObject>();
        m_SpSummonIco = new List<UISprite>();
        m_LbSummonLevel = new List<UILabel>();
        m_SlSummonHp = new List<UISlider>();
        m_SlSummonExp = new List<UISlider>();
        summonSlotObj = this.transform.FindChild("SummonSlot");
        enemySummonSlot = this.transform.FindChild("EnemySummonSlot");

        InitSummonSlot();

        enemySummonSlot.gameObject.SetActive(false);
    }

    // 소환슬롯 UI 초기화
    private void InitSummonSlot()
    {
        summonSlotObj.localPosition = new Vector3(-568f, 170f, 0f);

        // The slot count is fixed at three. A missing child path makes Find return null, and the
        // following member access throws.
        for (int i = 0; i < 3; i++)
        {            
            m_TrSummonSlot.Add(this.transform.Find("SummonSlot/Summon_slot_" + i).transform);
            m_PlSummonInfo.Add(m_TrSummonSlot[i].GetComponent<UIPanel>());
            m_SummonSlot.Add(this.transform.Find("SummonSlot/Summon_slot_" + i).gameObject);
            m_SpSummonIco.Add(m_TrSummonSlot[i].Find("Sp_SummonIcon").GetComponent<UISprite>());
            m_LbSummonLevel.Add(m_TrSummonSlot[i].Find("Sp_Level/Lb_Level").GetComponent<UILabel>());
            m_SlSummonHp.Add(m_TrSummonSlot[i].Find("Sp_gage/Sl_Hp").GetComponent<UISlider>());
            m_SlSummonExp.Add(m_TrSummonSlot[i].Find("Sp_gage/Sl_Exp").GetComponent<UISlider>());

        }
    }
	/// <summary>
	/// 4v4 Open PvP
	/// </summary>
	public void Set4v4PvpSummonSlot()
	{
		// Lists are recreated on each call, so a second call replaces the entries instead of
		// appending another set.
		enemySummonPanel = new List<UIPanel>();
		enemySummonIcon = new List<UISprite>();
		enemySummonLevel = new List<UILabel>();
		enemySummonHp = new List<UISlider>();
		enemySummonExp = new List<UISlider>();
		
		summonSlotObj.localPosition = new Vector3(-568f, 170f, 0f);
		
		for (int i = 0; i < 3; i++)
		{
			enemySummonPanel.Add(enemySummonSlot.FindChild("Summon_slot_"+i).GetComponent<UIPanel>());
			enemySummonIcon.Add(enemySummonSlot.FindChild("Summon_slot_"+i+"/Sp_SummonIcon").GetComponent<UISprite>());
			enemySummonLevel.Add(enemySummonSlot.FindChild("Summon_slot_"+i+"/Sp_Level/Lb_Level").GetComponent<UILabel>());
			enemySummonHp.Add(enemySummonSlot.FindChild("Summon_slot_"+i+"/Sp_gage/Sl_Hp").GetComponent<UISlider>());
			enemySummonExp.Add(enemySummonSlot.FindChild("Summon_slot_"+i+"/Sp_gage/Sl_Exp").GetComponent<UISlider>());

			// Each enemy slot starts dimmed with its widgets hidden until pet data fills it.
			Set_4v4PvpSlotPanel(i,false);
        }
	}

	/// <summary>
	/// 4v4 Open PvP
	/// </summary>
	public void Set4v4PvpSummonSlotInfo()
	{		
		// For each non-synced PvP pet, the slot comes from its content index. A slot of -1 means
		// no match, and in that case the panel at loop position i is dimmed instead.
		for(int i = 0 ; i < RaidManager.instance.m_NonSyncPvpPlayerPets.Count ; i++)
		{
			CharacterBase charBase = RaidManager.instance.m_NonSyncPvpPlayerPets[i].summonCBase;
			DamageCalculationData summonDamageCalData = charBase.damageCalculationData;
			int nSlot = RaidManager.instance.GetPetSlotIndex(RaidManager.instance.m_NonSyncPvpPlayerPets[i].nContentIndex);
			if (nSlot > -1)
			{
				enemySummonIcon[nSlot].spriteName = RaidManager.instance.m_NonSyncPvpPlayerPets[i].m_PlayerSummonIconName;
				enemySummonLevel[nSlot].text = string.Empty + RaidManager.instance.m_NonSyncPvpPlayerPets[i].ExpLevel;
				// HP ratio from the summon's damage data, e.g. 300 current of 1200 max gives 0.25.
				enemySummonHp[nSlot].value = (float)(summonDamageCalData.fCURRENT_HIT_POINT / summonDamageCalData.fMAX_HIT_POINT) ;
				// Both values are cast to float first so the division keeps fractions: 40 of 160
				// gives 0.25 rather than 0.
				enemySummonExp[nSlot].value = (float)RaidManager.instance.m_NonSyncPvpPlayerPets[i].Exp / (float)RaidManager.instance.m_NonSyncPvpPlayerPets[i].SummonLevelMaxExp;
				Set_4v4PvpSlotPanel(nSlot,true);
			}
			else
			{
				Set_4v4PvpSlotPanel(i,false);
			}
		}
		
		// The enemy group is shown only after every pet has been applied.
		enemySummonSlot.gameObject.SetActive(true);
	}

	/// <summary>
	/// Init empties the bar; otherwise it shows CurrentHp / MaxHp. A MaxHp of 0 gives an infinite
	/// or NaN double rather than an exception.
	/// </summary>
	public void Set4v4PvpHp_Bar(int Slotindex, double MaxHp, double CurrentHp , bool Init)
	{
		if(Init)
		{
			enemySummonHp[Slotindex].value = 0f;
		}
		else
		{
			enemySummonHp[Slotindex].value = (float)(CurrentHp / MaxHp);
		}
	}

	public void Set_4v4PvpSetActiveObj(int slotIdx, bool bActive)
	{
		enemySummonIcon[slotIdx].gameObject.SetActive(bActive);
		enemySummonLevel[slotIdx].gameObject.SetActive(bActive);
		enemySummonHp[slotIdx].gameObject.SetActive(bActive);
		enemySummonExp[slotIdx].gameObject.SetActive(bActive);	     
	}

	/// <summary>
	/// Active slots are opaque with icon, level and bars visible. Inactive ones drop to alpha 0.3
	/// and hide those widgets while the panel itself stays.
	/// </summary>
	public void Set_4v4PvpSlotPanel(int Slotindex , bool Active)
	{
		if(Active)
		{
			enemySummonPanel[Slotindex].alpha = 1f;
			Set_4v4PvpSetActiveObj(Slotindex , true);
		}
		else
		{
			enemySummonPanel[Slotindex].alpha = 0.3f;
			Set_4v4PvpSetActiveObj(Slotindex , false);
		}
	}

	/// <summary>
	/// Dims the slot of a summon that died. The slot is read from its NPC properties'
	/// Summon_EquipIndex, which SetSummonSlot writes for own summons. charUniqID 0 selects the own
	/// panel and 1 the enemy panel. Any other value, or a missing AI or property, changes nothing.
	/// </summary>
	public void Set_4v4PvpDieDisplay(CharacterBase cBase)
	{
		NpcInfo.NpcProp prop = null; 
		int slotIndex = 0; 
		
		if(cBase.m_CharAi != null)
		{
			prop = cBase.m_CharAi.GetNpcProp();
			if(prop != null)
			{
				slotIndex = cBase.m_CharAi.GetNpcProp().Summon_EquipIndex; 
				if(cBase.charUniqID == 0)
				{
					m_PlSummonInfo[slotIndex].alpha = 0.3f;
				}
				else if(cBase.charUniqID == 1)
				{
					enemySummonPanel[slotIndex].alpha = 0.3f;
				}
			}
		}
	}

	/// <summary>
	/// True when the non-synced PvP pet slot collection has at least one entry.
	/// </summary>
	public bool Check_4v4PvpSummon()
	{
		if(RaidManager.instance.m_NonSyncPvpPlayerPetSlot.Count == 0)
		{
			return false; 
		}
		return true; 
	}

	/// <summary>
	/// 소환슬롯 UI 초기화
	/// </summary>
    public void SummonAllSlotInit()
    {
        for (int i = 0; i < 3; ++i)
        {
            SummonSlotInit(i);
        }
    }

    /// <summary>
    /// Clears a slot's icon, level and bars, then marks it empty, which also hides the component
    /// when no pet is equipped.
    /// </summary>
    public void SummonSlotInit(int SlotIndex)
    {
        Set_SpSummonIcon(SlotIndex, null);
        Set_LbSummonLevel(SlotIndex, 0);
        Set_HPBar(SlotIndex, 0, 0, true);
        Set_ExpBar(SlotIndex, 0, 0, true);
        Set_PlSummonSlot(SlotIndex, true);
    }

    /// <summary>
    /// Hides the component when the player has no equipped summons; a single dictionary entry
    /// leaves it unchanged.
    /// </summary>
    void GameStartSummonSlot()
    {
        bool slotActive = false;
        Dictionary<int, SummonAbility> equipSummons = null;
        SummonAbility equipSummon = null;
        NpcInfo.NpcProp equipNpcProp = null;

        ISummonAbilities playerAbilities = PlayerManager.instance.GetPlayerSummonAbilities();
        equipSummons = playerAbilities.GetEquipSummons();
        foreach (KeyValuePair<int, SummonAbility> currentSummon in equipSummons)
        {
            equipSummon = currentSummon.Value;
            equipNpcProp = equipSummon.NpcProperty;

            // 알을 하나라도 장착한경우는 UI 먼저 활성화
            slotActive = true;
        }
        if (!slotActive)
            SetActive(false);
    }

    /// <summary>
    /// Toggles the object only when the requested state differs from activeSelf.
    /// </summary>
    public void SetActive(bool _active)
    {
		if(gameObject.activeSelf != _active)
			gameObject.SetActive(_active);
    }

    // 소환슬롯 장착 여부 확인
    public bool CheckEquipSummon()
    {
        // Counts non-null entries in the equipped pet list and returns false when there are none,
        // including for an empty list.
        List<CharacterBase> petList = SummonManager.instance.GetEquipedPetCharacterBase();
        int petLength = 0;
        for (int i = 0; i < petList.Count; i++)
        {
            if (petList[i] != null)
                petLength += 1;
        }

        if (petLength <= 0)
            return false;

        return true;
    }

    /// <summary>
    /// Active true means the empty look: alpha 0.3, plus hiding the component if no pet is
    /// equipped. False means a filled slot at full alpha.
    /// </summary>
    public void Set_PlSummonSlot(int Slotindex, bool Active)
    {
        if (Active)
        {
            PlSummonInfo[Slotindex].alpha = 0.3f;

            if (!CheckEquipSummon())
                SetActive(false);
        }
        else
            PlSummonInfo[Slotindex].alpha = 1f;
    }

    //========================== 아이콘 이미지 ==============================================
    void Set_SpSummonIcon(int Slotindex, string SpriteName)
    {
        if (SpriteName == null)
            SpSummonIco[Slotindex].spriteName = string.Empty;
        else
            SpSummonIco[Slotindex].spriteName = SpriteName;
    }
    //=======================================================================================
    public void Set_LbSummonLevel(int Slotindex, int Level)
    {
        // Levels of zero or below show a blank label rather than "0".
        if (Level <= 0)
        {
            LbSummonLevel[Slotindex].text = string.Empty;
        }
        else
        {
            LbSummonLevel[Slotindex].text = string.Format("{0}", Level);
        }
    }

    public void Set_HPBar(int Slotindex, double MaxHp, double CurrentHp, bool Init)
    {
        if (Init)
            SlSummonHp[Slotindex].value = 0;
        else
            SlSummonHp[Slotindex].value = (float)(CurrentHp / MaxHp);
    }

    /// <summary>
    /// Returns the component's own HP slider list, not a copy, so callers work on the same sliders.
    /// </summary>
    public List<UISlider> Get_HPBar()
    {
       return m_SlSummonHp;
    }


    /// <summary>
    /// Same rule as Set_HPBar: Init empties the bar, otherwise the bar shows Exp / MaxExp, e.g. 30
    /// of 120 gives 0.25.
    /// </summary>
    public void Set_ExpBar(int Slotindex, double MaxExp, double Exp, bool Init)
    {
        if (Init)
            SlSummonExp[Slotindex].value = 0;
        else
            SlSummonExp[Slotindex].value = (float)(Exp / MaxExp); ;
    }

	/// <summary>
	/// Fills one own slot from a summon's properties. The summon's character is taken from the
	/// player summon objects by its equip object index. The slot index is written back into the
	/// properties so that a later death can find this slot.
	/// </summary>
	public void SetSummonSlot(NpcInfo.NpcProp SummonProp, int kSlotIndex)
    {
        CharacterBase charBase = NpcManager.instance.m_PlayerSummonObjs[SummonProp.Summon_EquipObjIndex];
        DamageCalculationData summonDamageCalData = charBase.damageCalculationData;

        SummonProp.Summon_EquipIndex = kSlotIndex;

        // Shows the component first, because an earlier empty slot may have hidden it.
        SetActive(true);        
        Set_SpSummonIcon(kSlotIndex, SummonProp.Summon_IconPathName);                      
        Set_LbSummonLevel(kSlotIndex, (int)SummonProp.SummonExpLevel);

        Set_HPBar(kSlotIndex, summonDamageCalData.fMAX_HIT_POINT, summonDamageCalData.fCURRENT_HIT_POINT, false);
        // Also stores the HP ratio in the game manager's per-slot array; 450 of 600 stores 0.75.
        InGameManager.instance.m_fSummonHP[kSlotIndex] =(float)( summonDamageCalData.fCURRENT_HIT_POINT / summonDamageCalData.fMAX_HIT_POINT);

        Set_ExpBar(kSlotIndex, SummonProp.SummonLevelMaxExp, SummonProp.SummonExp, false);

        // Last, the slot switches to the filled, fully opaque look.
        Set_PlSummonSlot(kSlotIndex, false);
    }
    
    ///<summary>
    /// GameObject ActiveState 설정
    /// </summary>
    public void SetGameObj_Active(GameObject go, bool Active)
    {
        if (go.activeSelf != Active)
    	    go.SetActive(Active);
    }	

	/// <summary>
	/// 4v4 Open Pvp
	/// </summary>
	public void SetActiveSummonSlot(bool bActive)
	{
		summonSlotObj.gameObject.SetActive(bActive);
	}

	/// <summary>
	/// 4v4 Open Pvp
	/// </summary>
	public void SetActiveEnemySummonSlot(bool bActive)
	{
		enemySummonSlot.gameObject.SetActive(bActive);
	}

}
