/*
 * Singleton that manages player summons: experience gain and level-up, slave-slot level purchases,
 * and lookups of equipped summons. Experience flows from GainSummonExp through SummonGainExp into
 * m_listLevelUpSummons, and GainSummonLevelUp_Send sends a request when that list is non-empty.
 * PetInfo data passed to GainSummonLevelUp_Receive is written into each summon's NpcProp by
 * SetSummonLevelUp before the in-game bars are refreshed. Slot purchases go through
 * GetSlotLevelUp_TitleMsg, SetPurchasePopup, SendSlotLevelUp and ConfirmSlotLevelUp. Initialize
 * must run before the two lists are used, since the lists are created only there.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public sealed class SummonManager : ObteVex.IxbeTra
{
    private static SummonManager m_Instance;
    public static SummonManager instance
    {
        get
        {
            // The reference cast tests for a truly null field, while the Unity == overload also
            // reports a component whose underlying object was destroyed. Either case makes a new
            // instance: a component on a created manager object when MainManager exists, otherwise
            // a plain instance.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                    m_Instance = CreateManager(typeof(SummonManager).Name).AddComponent<SummonManager>();
                else
                    m_Instance = new SummonManager();
            }

            return m_Instance;
        }
    }

    public List<NpcInfo.NpcProp> m_listLevelUpSummons;
    public List<CharacterBase> m_listCheckSlaveSlotCharacterBase;

    public override void Initialize()
    {
        m_listLevelUpSummons = new List<NpcInfo.NpcProp>();
        m_listCheckSlaveSlotCharacterBase = new List<CharacterBase>();
    }

    #region < Levelup Summon User Method >
    public List<NpcInfo.NpcProp> GetLevelUpSummons()
    {
        return m_listLevelUpSummons;
    }
    #endregion

    #region < Common Method >
        private NpcInfo.NpcProp GetSummonProp(int nSummonIndex)
        {
            return NpcManager.instance.m_PlayerSummonProp[nSummonIndex];
        }

        /// <summary>
        /// Only hero NPC summons are affected; one whose NpcProp places it in the SLAVE slot group
        /// is hidden by deactivating its GameObject.
        /// </summary>
        public void CheckSummonObjSetActive(CharacterBase kSummonCharacterBase)
        {
            if (kSummonCharacterBase.m_CharacterType != eCharacter.eHERONPC) return;

            AI charac_ai = kSummonCharacterBase.m_CharAi;
            NpcInfo.NpcProp Summonprop = charac_ai.GetNpcProp();
            int nSlotGroupIndex = Summonprop.Summon_EquipSlotGroupIndex;

            if (kSummonCharacterBase != null && nSlotGroupIndex == (int)PetSlotType.SLAVE)
                kSummonCharacterBase.gameObject.SetActive(false);
        }

        /// <summary>
        /// Counts summons in the given slot group that are assigned, not dead, and still below the
        /// maximum experience level, so capped or dead summons are excluded. kGroupIndex must be a
        /// key of m_SummonSlotGroup, because TryGetValue replaces kSlot with null when it is
        /// absent.
        /// </summary>
        public int GetSummonGroupEquipCount(int kGroupIndex)
        {
            PlayerInfo kPlayerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
            List<SummonSlotData> kSlot = new List<SummonSlotData>();
            int nCalcCount = 0;

            kPlayerInfo.m_SummonSlotGroup.TryGetValue(kGroupIndex, out kSlot);
            for (int i = 0; i < kSlot.Count; ++i)
            {
                int nSummonIndex = kSlot[i].m_SlotSummonIndex;
                NpcInfo.NpcProp Summonprop = null;

                if (nSummonIndex > -1)
                {
                    Summonprop = NpcManager.instance.m_PlayerSummonProp[nSummonIndex];
                    if(Summonprop.Summon_Check_Die == true || CheckSummonExp(Summonprop) == false) continue;
                    nCalcCount += 1;
                }
            }

            return nCalcCount;
        }
        /// <summary>
        /// True while the summon can still gain experience, that is, when its level is below
        /// SUMMON_MAX_EXP_LV.
        /// </summary>
        private bool CheckSummonExp(NpcInfo.NpcProp kSummonProp)
        {
            bool bCalc = false;
            if (kSummonProp.SummonExpLevel < NpcManager.instance.SUMMON_MAX_EXP_LV) bCalc = true;
            return bCalc;
        }

        /// <summary>
        /// Each assigned, living summon gets dGroupOneExp when it is in the MAIN group. Any other
        /// group uses dGroupTwoExp scaled by its slot level. Summons that reach their threshold are
        /// collected for one level-up request at the end; the others only have their exp bar
        /// refreshed.
        /// </summary>
        public void GainSummonExp(double dGroupOneExp, double dGroupTwoExp)
        {
            PlayerInfo kPlayerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
            UI_SummonInfo kSummonInfo = InGameManager.instance.m_uiSummon.m_SummonInfo;
            List<SummonSlotData> kSlot = new List<SummonSlotData>();
            // The list is cleared before the null check, so an early return still leaves no stale
            // level-up entries.
            m_listLevelUpSummons.Clear();

            if (kPlayerInfo.m_SummonSlotGroup == null || kSummonInfo == null) return;

            foreach (var item in kPlayerInfo.m_SummonSlotGroup)
            {
                for (int i = 0; i < item.Value.Count; ++i)
                {
                     NpcInfo.NpcProp Summonprop = null;

                     int nSlotIndex = i;
                     int nGroupIndex = item.Key;
                     int nSummonIndex = -1;
                     double dGroupExp = 0.0d;

                    if (item.Value[i].m_SlotSummonIndex > -1)
                    {
                        nSummonIndex = item.Value[i].m_SlotSummonIndex;
                        if (NpcManager.instance.m_PlayerSummonProp[nSummonIndex].Summon_Check_Die == true) continue;

                        if (nGroupIndex == (int)PetSlotType.MAIN) dGroupExp = dGroupOneExp;
                        else dGroupExp = SlaveSlotGainExp(dGroupTwoExp, item.Value[i]);

                        Summonprop = GetSummonProp(nSummonIndex);
                        // SummonGainExp returns false without adding exp for a summon already at
                        // the maximum level, so that summon only gets a bar refresh.
                        if (SummonGainExp(Summonprop, dGroupExp))
                        {
                            m_listLevelUpSummons.Add(Summonprop);
                        }
                        else
                        {
                            IngameUISummonSetExp(Summonprop, nGroupIndex, false);
                        }
                    }
                }
            }

            GainSummonLevelUp_Send();
        }
        /// <summary>
        /// Scales experience by the slot level's percentage from the slave price table, which is
        /// indexed by level minus one. Example: slot level 2 reads entry 1, and with
        /// SlotLevelPerExpRatio 50, 200 exp becomes 100.
        /// </summary>
        private double SlaveSlotGainExp(double dExp, SummonSlotData kSummonSlotData)
        {
            NpcManager.SummonSlotPrice kSummonData = new NpcManager.SummonSlotPrice();
            int nClculateIndex = kSummonSlotData.m_SlotLavel - 1;
            NpcManager.instance.m_SummonSlavePriceData.TryGetValue(nClculateIndex, out kSummonData);

            return dExp * (kSummonData.SlotLevelPerExpRatio / 100f);
        }

        /// <summary>
        /// Local exp of each collected summon is zeroed right after the request, so any excess
        /// above the threshold is not kept locally. SetSummonLevelUp later writes exp and level
        /// from PetInfo data.
        /// </summary>
        private void GainSummonLevelUp_Send()
        {
            if (m_listLevelUpSummons.Count > 0)
            {
                NetworkManager.instance.networkSender.SendPetExpLevelUpReq();
                for (int i = 0; i < m_listLevelUpSummons.Count; ++i) m_listLevelUpSummons[i].SummonExp = 0;
                m_listLevelUpSummons.Clear();
            }
        }

        /// <summary>
        /// SetSummonLevelUp runs before the UI update for each pet, so the bars read the new level,
        /// max exp and refilled HP.
        /// </summary>
        public void GainSummonLevelUp_Receive(List<PetInfo> listPetinfos)
        {
            SummonAbility kSummonAbility = null;
            foreach (PetInfo kData in listPetinfos)
            {
                NpcInfo.NpcProp kNpcProp = NpcManager.instance.m_PlayerSummonProp[(int)kData.index];
                SetSummonLevelUp(kData);
                IngameUISummonSetLevelUp(kData);
            }
        }

        /// <summary>
        /// Example: exp 90 plus 20 gives 110, and with SummonLevelMaxExp 100 this returns true.
        /// </summary>
        public bool SummonGainExp(NpcInfo.NpcProp kSummonProp, double dExp)
        {
            if (kSummonProp.SummonExpLevel >= NpcManager.instance.SUMMON_MAX_EXP_LV) return false;

            kSummonProp.SummonExp += dExp;
            return SummonGainLevelUp(kSummonProp);
        }

        private bool SummonGainLevelUp(NpcInfo.NpcProp kSummonProp)
        {
            double dCurrentExp = kSummonProp.SummonExp;
            if (dCurrentExp >= kSummonProp.SummonLevelMaxExp)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Skipped when the in-game summon panel is missing or hidden, and for SLAVE summons, which
        /// have no bar here; the bar is addressed by Summon_EquipIndex.
        /// </summary>
        private void IngameUISummonSetExp(NpcInfo.NpcProp kSummonProp, int nSlotGroupIndex, bool bInitExp)
        {
            UI_InGameSummonInfo kUISummonInfo = null;
            kUISummonInfo = InGameManager.instance.m_uiIngameSummonInfo;
            if (kUISummonInfo == null || kUISummonInfo.gameObject.activeSelf == false
                || nSlotGroupIndex == (int)PetSlotType.SLAVE) return;

            kUISummonInfo.Set_ExpBar(kSummonProp.Summon_EquipIndex, kSummonProp.SummonLevelMaxExp, kSummonProp.SummonExp, bInitExp);
        }

        private void IngameUISummonSetLevelUp(PetInfo kPetInfos)
        {
            UI_InGameSummonInfo kUISummonInfo = null;
            NpcInfo.NpcProp kNpcProp = null;
            CharacterBase kCharacterBase = null;
            SummonData kSummonData = null;
            DamageCalculationData kDamageCal = null;
            int nIndex = 0;

            kNpcProp = NpcManager.instance.m_PlayerSummonProp[(int)kPetInfos.index];
            kSummonData = NpcManager.instance.m_PlayerSummonList[(int)kPetInfos.index];
            // SLAVE summons have no in-game bars, so nothing is refreshed for them.
            if (kNpcProp.Summon_EquipSlotGroupIndex == (int)PetSlotType.SLAVE) return;
            nIndex = kNpcProp.Summon_EquipIndex;

            kCharacterBase = NpcManager.instance.m_PlayerSummonObjs[kNpcProp.Summon_EquipObjIndex];
            kUISummonInfo = InGameManager.instance.m_uiIngameSummonInfo;
            kDamageCal = kCharacterBase.damageCalculationData;


            if (kUISummonInfo == null || kUISummonInfo.gameObject.activeSelf == false) return;
            kUISummonInfo.Set_ExpBar(nIndex, kNpcProp.SummonLevelMaxExp, kNpcProp.SummonExp, true);
            kUISummonInfo.Set_HPBar(nIndex, kDamageCal.fMAX_HIT_POINT, kDamageCal.fCURRENT_HIT_POINT, false);
            // Stores HP as a fraction of max: 300 of 400 gives 0.75. After SetSummonLevelUp has
            // refilled HP this is 1.0.
            InGameManager.instance.m_fSummonHP[nIndex] = (float)(kDamageCal.fCURRENT_HIT_POINT / kDamageCal.fMAX_HIT_POINT);
            kUISummonInfo.Set_LbSummonLevel(nIndex, (int)kNpcProp.SummonExpLevel);
        }
    #endregion //< Common Method >

    #region < LevelUp lobby Method >
        /// <summary>
        /// Copies exp, level and enchant level from the PetInfo into the summon's NpcProp,
        /// recomputes the exp threshold for the new level, then updates the menu, the abilities and
        /// the damage data in that order.
        /// </summary>
        public void SetSummonLevelUp(PetInfo kPetInfos)
        {
            NpcInfo.NpcProp kNpcProp = NpcManager.instance.m_PlayerSummonProp[(int)kPetInfos.index];
            int nGroupIndex =  kNpcProp.Summon_EquipSlotGroupIndex; 
            int nObjIndex = kNpcProp.Summon_EquipObjIndex;

            CharacterBase kCharcterBase = NpcManager.instance.m_PlayerSummonObjs[nObjIndex];

            kNpcProp.SummonExp = (uint)kPetInfos.exp; 
            kNpcProp.SummonExpLevel = (uint)kPetInfos.exp_level;
            kNpcProp.Summon_EnchantLevel = (int)kPetInfos.enchant_level;

            // The threshold is recomputed from the new level before kNpcProp is handed to the menu
            // and ability updates below.
            kNpcProp.SummonLevelMaxExp = HeroMedalLvUpFactorData.GetSummonMaxExp((int)kNpcProp.SummonExpLevel);

            SummonMenu_UpdateExpLevel(kNpcProp);
            NpcManager.instance.Set_SummonExpAbility(kNpcProp);
            kCharcterBase.damageCalculationData.SetCharacterLevelAbility(null, kNpcProp);
            kCharcterBase.damageCalculationData.SetLevelUpAbilityVelue();

            // HP is refilled after the ability recalculation, so it uses the new maximum.
            kCharcterBase.damageCalculationData.fCURRENT_HIT_POINT = kCharcterBase.damageCalculationData.fMAX_HIT_POINT;
            // Only MAIN summons get their HP bar refreshed and the buff effect played.
            if (nGroupIndex == (int)PetSlotType.MAIN)
            {
                kCharcterBase.m_hpBar.SetHPBarValue();
                kCharcterBase.m_EffectSkillManager.FX_BUFF(kCharcterBase, 549, -1f, false);
            }
        }

        /// <summary>
        /// Updates both the summon's entry in the content list (by content index) and its team slot
        /// entry (by group and slot index); nothing happens when the summon menu is absent.
        /// </summary>
        private void SummonMenu_UpdateExpLevel(NpcInfo.NpcProp kSummonProp)
        {
            UI_SummonInfo kSummonInfo = InGameManager.instance.m_uiSummon.m_SummonInfo;
            int nSlotIndex = kSummonProp.Summon_EquipIndex;
            int nSlotGroupIndex = kSummonProp.Summon_EquipSlotGroupIndex;

            if(kSummonInfo!=null)
            {
                kSummonInfo.contents[kSummonProp.Summon_nContentIndex].Update_SetExpLevel(kSummonProp);
                kSummonInfo.m_dicTeamSlotGroup[nSlotGroupIndex][nSlotIndex].Update_SetExpLevel(kSummonProp);
            }
        }
    #endregion //< LevelUp lobby Method >

    #region < Slave Slot levelUp Method >
        /// <summary>
        /// Level 0 means the slot is still locked, so the title offers unlocking; any other level
        /// offers a level-up.
        /// </summary>
        public string GetSlotLevelUp_TitleMsg(int kSlotLevel)
        {
            string strReturnTitle;

            if (kSlotLevel == 0) strReturnTitle = CDataManager.m_LocalText["SlotLockOpen"];
            else strReturnTitle = CDataManager.m_LocalText["SlotLevelUp"];

            return strReturnTitle;
        }
        /// <summary>
        /// The right button sends the level-up request for the slot index captured by the lambda,
        /// and the left button closes the popup and restores the slave-slot button.
        /// </summary>
        public void SetPurchasePopup(UI_PurchasePopupTwoButton a_kUiPurchasePopup, int kByePrice, int kSlotIndex, int kSlotLevel,
                                     string kTitleMessage, string NowLevel = "", string NextLevel = "")
        {
            a_kUiPurchasePopup.SetLabel(a_kUiPurchasePopup.m_lbTitle, kTitleMessage);
            a_kUiPurchasePopup.SetLabel(a_kUiPurchasePopup.m_lbBodeyText, string.Empty);
            a_kUiPurchasePopup.SetLabel(a_kUiPurchasePopup.m_lbCostValue, kByePrice.ToString());

            a_kUiPurchasePopup.SetButtonCallBack(a_kUiPurchasePopup.m_btLeftButton, () => CanclePurchasePopup());
            a_kUiPurchasePopup.SetButtonCallBack(a_kUiPurchasePopup.m_btRightButton, () => instance.SendSlotLevelUp(kSlotIndex));
        }

        public void CanclePurchasePopup()
        {
            SetActivePurchasePopup(false);
            CheckBuySlaveSlotSetActive(true);
        }

        public void SetActivePurchasePopup(bool kActive)
        {
            if (InGameManager.instance.m_uiPurchasePopupTwoButton == null) return;
            InGameManager.instance.m_uiPurchasePopupTwoButton.SetActive(InGameManager.instance.m_uiPurchasePopupTwoButton.gameObject, kActive);
        }

        /// <summary>
        /// Cash is cast to int before the comparison; an equal amount counts as affordable.
        /// </summary>
        public bool CheckSlotLevelUpPriceChas(int kPrice)
        {
            if ((int)UserManager.instance.cash >= kPrice) return true;
            return false;
        }

        public void SendSlotLevelUp(int kSlotIndex)
        {
            NetworkManager.instance.networkSender.SendPetSlotLevelUpReq(PetSlotType.SLAVE, kSlotIndex);
        }

        /// <summary>
        /// Writes the slot level from the reply into the player's SLAVE group, then refreshes the
        /// menu. When the summon menu UI is absent, the reply is ignored entirely, including the
        /// level. The SLAVE group must exist, since kList comes from TryGetValue.
        /// </summary>
        public void ConfirmSlotLevelUp(PetSlotLevelUpRepl kConfirmSlotLevelUp)
        {
            PlayerInfo kPlayerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
            List<SummonSlotData> kList = new List<SummonSlotData>();
            UI_SummonInfo kSummonInfo = InGameManager.instance.m_uiSummon.m_SummonInfo;

            kPlayerInfo.m_SummonSlotGroup.TryGetValue((int)PetSlotType.SLAVE, out kList);

            int nSlotIndex = -1;
            int nSlotLevel = -1;

            if (kSummonInfo == null) return;
            SetActivePurchasePopup(false);

            nSlotIndex = kConfirmSlotLevelUp.slot_index;
            nSlotLevel = (int)kConfirmSlotLevelUp.slot_level;
            kPlayerInfo.m_SummonSlotGroup[(int)PetSlotType.SLAVE][nSlotIndex].m_SlotLavel = nSlotLevel;

            // A level of 1 or less means the slot was just unlocked, so the slot, the swap block
            // and the level-up buttons are refreshed.
            if (nSlotLevel <= 1)
            {
                kSummonInfo.m_dicTeamSlotGroup[(int)PetSlotType.SLAVE][nSlotIndex].ConfirmSlotLevelUp();
                kSummonInfo.SetTeamSwapBlock();
                kSummonInfo.SetTeamSlaveSlotLevelUpButton();
            }
            else
            {
                ISummonAbilities kSummonAbilities = PlayerManager.instance.GetPlayerSummonAbilities();
                if (kList[nSlotIndex].m_SlotSummonIndex > -1)
                {
                    int nEquipSummonIndex = kList[nSlotIndex].m_SlotSummonIndex;
                    NpcInfo.NpcProp kNpcProp = NpcManager.instance.m_PlayerSummonProp[nEquipSummonIndex];
                    int nEquipObjIndex = kNpcProp.Summon_EquipObjIndex;
                    // Unequipping and then re-equipping the summon in the slot makes the abilities
                    // object apply it again after the slot level has changed.
                    kSummonAbilities.EquipSummon(NpcManager.instance.m_PlayerSummonObjs[nEquipObjIndex], false);
                    kSummonAbilities.EquipSummon(NpcManager.instance.m_PlayerSummonObjs[nEquipObjIndex], true);
                }

                // The label shows two leading spaces, the localized short level text, then the
                // number.
                kSummonInfo.m_lbSlaveSlotLevelUp[nSlotIndex].text = string.Format("  {0} {1}", CDataManager.m_LocalText["level_short"], nSlotLevel.ToString());
                kSummonInfo.SetTeamSlaveSlotLevelUpButton();
            }
        }
        #region New Pattern System + Similar like monster type
            /// <summary>
            /// Returns the MAIN-group position holding the given summon index, or -1 when slot
            /// groups are missing or no slot holds it. The MAIN group must be present in
            /// m_SummonSlotGroup.
            /// </summary>
            public int GetMySummonEquipSlotIndex(int summonIndex)
            {
                PlayerInfo info = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
                List<SummonSlotData> kList = new List<SummonSlotData>();

                if( info.m_SummonSlotGroup == null )
                {
                    return -1;
                }

                info.m_SummonSlotGroup.TryGetValue( ( int)PetSlotType.MAIN, out kList );

                for( int i = 0; i < kList.Count; i++ )
                {
                    if( summonIndex == kList[i].m_SlotSummonIndex )
                    {
                        return i;
                    }
                }

                return -1;
            }

            /// <summary>
            /// 현재 장착중인 펫들 CharacterBase의 리스트 반환.
            /// </summary>
            public List<CharacterBase> GetEquipedPetCharacterBase()
            {
                // Occupied MAIN slots map to summon objects in one of two ways. In non-sync PvP,
                // objects are taken consecutively in slot order; otherwise each summon's
                // Summon_EquipObjIndex is used. Example with slots [5, -1, 7] in PvP: objects 0
                // and 1 are returned.
                PlayerInfo info = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];
                List<SummonSlotData> kList = new List<SummonSlotData>();
                List<CharacterBase> kReturnList = new List<CharacterBase>();

                if( info.m_SummonSlotGroup == null )
                {
                    return kReturnList;
                }

                info.m_SummonSlotGroup.TryGetValue( ( int)PetSlotType.MAIN, out kList );

                int nSummonIndex = -1;
                int nCalcIndex = -1;
                int nChangeIndex = 0;

                for( int i = 0; i < kList.Count; i++ )
                {
                    nSummonIndex = kList[i].m_SlotSummonIndex;                  

                    if( nSummonIndex >= 0 )
                    {
                        if( SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNONSYNC_PVP )
                        {
                            nCalcIndex = nChangeIndex++;
                        }
                        else
                        {
                            nCalcIndex = NpcManager.instance.m_PlayerSummonProp[nSummonIndex].Summon_EquipObjIndex;
                        }

                        if( nCalcIndex >= 0 )
                        {
                            kReturnList.Add( NpcManager.instance.m_PlayerSummonObjs[nCalcIndex] );
                        }
                    }
                }

                return kReturnList;
            }
        #endregion 
    #endregion //< Slave Slot levelUp Method >

    #region < SlaveSlot ActiveChk >
        /// <summary>
        /// Deactivates, through NpcManager, each tracked character whose NpcProp places it in the
        /// SLAVE slot group.
        /// </summary>
        public void SlaveSlotDeActiveSummon()
        {
            if (m_listCheckSlaveSlotCharacterBase == null) return;
            for (int i = 0; i < m_listCheckSlaveSlotCharacterBase.Count; i++)
            {
                NpcInfo.NpcProp temNpcProp = null;
                temNpcProp = m_listCheckSlaveSlotCharacterBase[i].m_CharAi.GetNpcProp();
                if (m_listCheckSlaveSlotCharacterBase[i] != null
                    && temNpcProp.Summon_EquipSlotGroupIndex == (int)PetSlotType.SLAVE)
                {
                    NpcManager.instance.SetActiveGameObject(m_listCheckSlaveSlotCharacterBase[i].gameObject, false);
                }
            }
        }

        public void ListSlaveCharacterBaseInit()
        {
            if (m_listCheckSlaveSlotCharacterBase == null) return;
            m_listCheckSlaveSlotCharacterBase.Clear();
        }

        /// <summary>
        /// Shows or hides the slave-slot management button on the summon menu, which must exist
        /// here.
        /// </summary>
        public void CheckBuySlaveSlotSetActive(bool kActive)
        {
            UI_SummonInfo kSummonInfo = InGameManager.instance.m_uiSummon.m_SummonInfo;
            kSummonInfo.SetButton(kSummonInfo.m_goManagementSlaveSlot, kActive);
        }
    #endregion

    #region < Patternk  >
    /// <summary>
    /// Parses the summon database's comma-separated action guide codes for row nIndex into the
    /// summon's pattern list.
    /// </summary>
    public void LoadHeroActionGuideDataLode(NpcInfo.NpcProp kSummonProp, int nIndex)
    {
        kSummonProp.m_PatternList = new List<int>();
        kSummonProp.m_PatternList = UtilManager.instance.SplitIntList(CExcelData_SUMMON_DATA.instance.SUMMON_DATABASE_GetACTION_GUIDECODE(nIndex), ",");
    }

    /// <summary>
    /// Looks up the data row by a key built from grade and content index, then parses its
    /// comma-separated skill IDs. Grade 0 is treated as 1, so grade 3 with content index 4 gives (3
    /// - 1) * 1000 + 5 = 2005.
    /// </summary>
    public void LoadHeroNewPatternSkillIdDataLode(NpcInfo.NpcProp kSummonProp)
    {
        int nSummonGrade = kSummonProp.Grade;
        int nSummonIndex = kSummonProp.Summon_nContentIndex + 1;

        if (nSummonGrade == 0)
            nSummonGrade = 1;

        int nUnikey = ((nSummonGrade - 1) * 1000) + nSummonIndex;
        int nDataIndex = (int)NpcManager.instance.m_SummonDataIndexs[(uint)nUnikey];

        kSummonProp.m_NewPatternSkillId = new List<int>();
        kSummonProp.m_NewPatternSkillId = UtilManager.instance.SplitIntList(CExcelData_SUMMON_DATA.instance.SUMMON_DATABASE_GetNPC_SKILL_ID(nDataIndex), ",");
    }
    #endregion

    #region < ClassDatas >
        public class ActionGuide_List
        {
            public uint nActionIndex;
            public uint nActionPriority;
        }
    #endregion 
}
