/*
 * Builds the reply to a character-selection request in local mode, reading and updating the
 * account and character objects held by m_kSchema. OnSelectCharacter first finds the requested
 * character. It then brings stored state up to date: mission steps, the skill point balance,
 * default pet slots and tutorials, shop timers, PvP ticket recharge, first-login rewards,
 * attendance and daily dungeon flags. Each piece is copied into the reply through small Make*
 * helpers. Several helpers add to or change the dictionaries fetched from the account and
 * character, so their order matters. The account is saved once, just before the reply is returned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using blame_messages;
using System.IO;
using DataSchema;
using syraVex;

namespace syraVex
{
	//--------------------------------------------------------------------------------
	/// <summary>
	/// 서버 로컬모드일때 관리 클래스
	/// </summary>
	//--------------------------------------------------------------------------------
    public partial class DsLocalMachine : NetworkSender {

        /// <summary>
        /// Serves a select-character request without a server. The character is found by comparing
        /// the request's character_uid with each character's GetAttrClass value, and the first
        /// match is used. The method reads and changes that character and its account, appends
        /// repeated entries to the reply before setting its single-value fields, and saves the
        /// account as its last step.
        /// </summary>
        JalvaLor.SelectCharacterRepl OnSelectCharacter(JalvaLor.SelectCharacterReq pRequest)
        {
            JalvaLor.SelectCharacterRepl kSelectCharacterRepl = new JalvaLor.SelectCharacterRepl();

            long Uid = pRequest.character_uid;
            DsAccount pAccount = m_kSchema.Account_Fetch ();
            DsCharacter pCharacter = null;

            Dictionary<string, DsCharacter> Characters = pAccount.FetchCharacters();
            // Linear scan over the account's characters, keyed by string. The break after the
            // first match stops both the comparison and the enumeration.
            foreach (KeyValuePair<string, DsCharacter> entry in Characters)
            {
                if (entry.Value.GetAttrClass() == Uid)
                {
                    // Reads the matched entry again through its key into pCharacter. Leaving the
                    // loop right after keeps the dictionary from being enumerated any further.
                    Characters.TryGetValue(entry.Key, out pCharacter);
                    break;
                }
            }

            DsMailRewardInfo pMailRewardInfo = m_kSchema.MailRewardInfo_FetchByKey("AttendMail");
            Dictionary<int, DsMailEvent> MailEvents = pMailRewardInfo.FetchMailEvents();
             
            // Missions, items, skills, potions, shops, pets, pet slots, tutorials, materials and
            // dungeon bosses come from the character. Mail boxes and attendance records come from
            // the account.
            Dictionary<int, DsMission> Missions = pCharacter.FetchMissions();
            Dictionary<int, DsItem> Items = pCharacter.FetchItems();
            Dictionary<int, DsSkill> Skills = pCharacter.FetchSkills();
            Dictionary<int, DsPotion> Potions = pCharacter.FetchPotions();
            Dictionary<int, DsMyShop> MyShops = pCharacter.FetchMyShops();
            Dictionary<int, DsShopInfo> ShopInfos = pCharacter.FetchShopInfos();
            Dictionary<int, DsPet> Pets = pCharacter.FetchPets();
            Dictionary<int, DsMailABox> MailBoxes = pAccount.FetchMailABoxes();
            Dictionary<int, DsPetSlot> PetSlots = pCharacter.FetchPetSlots();
            Dictionary<int, DsAttend> Attends = pAccount.FetchAttends();
            Dictionary<int, DsTutorial> Tutorials = pCharacter.FetchTutorials();
            Dictionary<int, DsBaseMaterial> BaseMaterials = pCharacter.FetchBaseMaterials();
            Dictionary<int, DsDungeonBoss> DungeonBosses = pCharacter.FetchDungeonBosses();

            // Records the selected character as current on the account before anything else
            // changes. The account holding this value is saved at the end of the method.
            pAccount.SetCurrentCharacter(pCharacter.GetObjectId());

            Dictionary<MissionType, Dictionary<int, int>> MissionStepByCount = new Dictionary<MissionType, Dictionary<int, int>>();

            // Runs before the mission loop below, so missions whose step is advanced here are
            // reported with their new step and cleared reward flag.
            SetMissionStepByReward(Missions);

            // 미션 정보는 도전과제 스텝관리!
            foreach (KeyValuePair<int, DsMission> pair in Missions)
            {
                DsMission pMission = pair.Value;

                if (pMission == null) continue;

                // One reply entry per non-null mission. The dictionary key becomes the mission
                // index through MakeMissionInfo.
                JalvaLor.MissionInfo add_mission = kSelectCharacterRepl.add_missions();
                MakeMissionInfo(pair.Key, add_mission, pMission);
            }

            // 전승 포인트 합산
            // 날라다니는 문제가 있으면 서버 데이터가 변조 됬을 가능성이 크다. 
            int TotalGiveSkillPoint = pCharacter.GetSkillPoint1() + pCharacter.GetBoughtSkillPoint();
            // Spent points are the sum of the four tier values of every non-null skill. Worked
            // example: SkillPoint1 30 plus 5 bought gives 35 granted; skills with tiers 3,2,0,0
            // and 1,1,1,0 spend 8; the stored balance becomes 27.
            int TotalGetSkillPoint = 0;
            foreach (KeyValuePair<int, DsSkill> pair in Skills)
            {
                DsSkill pSkill = pair.Value;

                if (pSkill == null) { continue; }

                TotalGetSkillPoint += pSkill.GetFirst();
                TotalGetSkillPoint += pSkill.GetSecond();
                TotalGetSkillPoint += pSkill.GetThird();
                TotalGetSkillPoint += pSkill.GetFourth();

                JalvaLor.SkillInfo add_skill = kSelectCharacterRepl.add_skills();
                // Each non-null skill is also appended to the reply in the same pass that totals
                // its points.
                MakeSkillInfo(pair.Key, add_skill, pSkill);
            }
            int lPoint = (TotalGiveSkillPoint - TotalGetSkillPoint);
            // Must stay before MakeCharacterInfoPB, which sends GetSkillPoint2 as the character's
            // skillpoint2 field. The value can go negative if spent points exceed granted ones.
            pCharacter.SetSkillPoint2(lPoint);

            // Each non-null shop entry is reported under its dictionary key as the shop code.
            foreach (KeyValuePair<int, DsMyShop> pair in MyShops)
            {
                DsMyShop pMyShop = pair.Value;

                if (pMyShop == null) { continue; }

                JalvaLor.MyShopInfo add_myshop = kSelectCharacterRepl.add_myshop();
                MakeMyShopInfo(pair.Key, add_myshop, pMyShop);
            }

            // Non-null potions are reported, each under its dictionary key.
            foreach (KeyValuePair<int, DsPotion> pair in Potions)
            {
                DsPotion pPotion = pair.Value;

                if (pPotion == null) { continue; }

                JalvaLor.PotionInfo add_potion = kSelectCharacterRepl.add_potions();
                MakePotionInfo(pair.Key, add_potion, pPotion);
            }

            // Pet 정보 
            foreach (KeyValuePair<int, DsPet> pair in Pets)
            {
                DsPet pMyPet = pair.Value;

                if (pMyPet == null) { continue; }

                JalvaLor.PetInfo add_myPet = kSelectCharacterRepl.add_mypets();
                MakePetInfo(pair.Key, add_myPet, pMyPet);
            }

            // Pet Slot 정보
            int PetSlotCount = PetSlots.Count;
            // With no stored pet slots, two default slot rows are added straight into PetSlots.
            // They are then reported by the loop below and kept with the character's data.
            if (PetSlotCount == 0)
            {
                SetFirstPetSlot(PetSlots);
            }

            foreach (KeyValuePair<int, DsPetSlot> pair in PetSlots)
            {
                DsPetSlot pSlot = pair.Value;

                if (pSlot == null) { continue; }

                // 펫슬롯 정보만들고!!
                JalvaLor.PetSlotInfo add_petSlotInfo = kSelectCharacterRepl.add_pet_slot_infos();
                // Unlike the other Make* helpers, no dictionary key is passed; each slot reports
                // its own type.
                MakePetSlotInfo(add_petSlotInfo, pSlot);
            }

            // Tutorial 정보.
            bool isTutorialComplete = pCharacter.GetTutorial_IsComplete();
            int TutorialSize = Tutorials.Count;
            // Creates a tutorial for every TutorialType value from TUTORIAL_REBIRTH_DG up to, but
            // not including, TUTORIAL_MAX, when none are stored. If the character's overall
            // tutorial flag is already complete, only the REBIRTH_DG and ENCHANT_DG entries start
            // complete. Any existing tutorials are reported unchanged.
            if (TutorialSize == 0)
            {
                // 튜토리얼 수만큼 저장.
                for (int i = (int)TutorialType.TUTORIAL_REBIRTH_DG; i < (int)TutorialType.TUTORIAL_MAX; ++i)
                {
                    // Tutorials 생성.
                    DsTutorial m_Tutorial = null;
                    // CreateTutorial adds into Tutorials, so a repeated type would throw. That
                    // cannot happen here because this branch runs only when the dictionary is
                    // empty.
                    m_Tutorial = CreateTutorial(Tutorials, i);

                    if (isTutorialComplete)
                    {
                        if (i == (int)TutorialType.TUTORIAL_REBIRTH_DG || i == (int)TutorialType.TUTORIAL_ENCHANT_DG)
                        {
                            m_Tutorial.SetIsComplete(true);
                        }
                    }
                    
                    // Tutorial  정보 만들고.
                    var add_tutorial = kSelectCharacterRepl.add_tutorials();
                    // The loop counter is the tutorial type sent, matching the key it was stored
                    // under.
                    MakeTutorialInfo(add_tutorial, i, m_Tutorial);
                }
            }
            else
            {
                // Only stored, non-null tutorials are reported on this path. Types added to the
                // enum later are not created here.
                foreach (KeyValuePair<int, DsTutorial> pair in Tutorials)
                {
                    DsTutorial pTutorial = pair.Value;
                    if (pTutorial == null) { continue; }

                    // Tutorial  정보 만들고.
                    var add_tutorial = kSelectCharacterRepl.add_tutorials();
                    MakeTutorialInfo(add_tutorial, pair.Key, pTutorial);
                }
            }
            
            // ShopInfo Purchased 정보.
            int lTimeInfo = 0;
            int shopInfoKey = 0;
            foreach (KeyValuePair<int, DsShopInfo> pair in ShopInfos)
            {
                shopInfoKey = pair.Key;

                // Shop keys 201 through 203 inclusive are skipped entirely. They are neither reset
                // nor reported.
                if (shopInfoKey >= 201 && shopInfoKey <= 203)
                    continue;

                DsShopInfo pShopInfo = pair.Value;
                
                // The table row is looked up with CalcDoubleKeyDataIndex(shopInfoKey, 0) and may
                // be null. That case skips the timer reset but still reports the entry.
                DataSchema.DsDataTable.ShopDataTable Table = DataSchema.DsDataTable.GetShopDataTable(DataSchema.DsDataTable.CalcDoubleKeyDataIndex(shopInfoKey, 0));
                
                if (pShopInfo == null) { continue; }
                
                // Only shops whose table row has a nonzero m_lFixRageType have an expiring timer.
                // Once the current time reaches a positive finish time, both purchased and finish
                // times are reset to 0 before reporting. For example, finish 5000 and now 5000
                // gives a reset.
                if (Table != null && Table.m_lFixRageType !=0)
                {
                    lTimeInfo = pShopInfo.GetFinishTime();
                    
                    if (lTimeInfo > 0)
                    {
                        if((int)CurrentTime(0) >= lTimeInfo)
                        {
                            pShopInfo.SetPurchasedTime(0);
                            pShopInfo.SetFinishTime(0);
                        }
                    }
                }
                
                // Every shop entry that survived the key and null checks is reported, after any
                // reset above.
                var add_shopinfo = kSelectCharacterRepl.add_purchased_shop_timeinfo();
                MakeShopPurchasedInfo(shopInfoKey, add_shopinfo, pShopInfo);
            }
            
            //-----PvP Ticket -----
            lTimeInfo = pCharacter.GetPvpTicketChargeFinishTime();
            // Recharge is considered only while a finish time is stored. Worked example: finish
            // 1000, now 1250, recoverySec 100, count 3, max 5. diffTime is 250, timeCount is 2,
            // and the count becomes 5, which reaches the max. recoverySec must be nonzero for the
            // division.
            if (lTimeInfo > 0)
            {
                int now = (int)CurrentTime(0);
                if (now >= lTimeInfo)
                {
                    DataSchema.DsDataTable.PvpDataTable table = DataSchema.DsDataTable.GetPvpDataTable();
                    int ticketCountMax = table.m_ticketMax;
                    int recoverySec = table.m_recoverySec;
                    int currentcount = pCharacter.GetPvpTicketCount();
                    int diffTime = now - lTimeInfo;
                    // Integer division drops leftover seconds. A diffTime of 250 with recoverySec
                    // 100 yields 2 tickets, and the extra 50 seconds are not counted.
                    int timeCount = diffTime / recoverySec;
                    int newTicketCount = pCharacter.GetPvpTicketCount() + timeCount;
                    if (newTicketCount > ticketCountMax)
                    {
                        // The count is capped so recharging never raises it above the table's
                        // ticket maximum.
                        newTicketCount = ticketCountMax;
                    }

                    pCharacter.SetPvpTicketCount(newTicketCount);

                    if (newTicketCount < ticketCountMax)
                    {
                        int chargeStartTime = (int)CurrentTime(0);
                        // Still below the maximum: the finish time advances by whole recovery
                        // periods only. Finish 1000 plus 2 periods of 100 gives 1200. The client
                        // is told charging is not finished.
                        pCharacter.SetPvpTicketChargeFinishTime(lTimeInfo + timeCount * recoverySec);
                        int chargeFinishTime = pCharacter.GetPvpTicketChargeFinishTime();

                        kSelectCharacterRepl.set_pvp_ticket_charge_finish_time(chargeFinishTime);
                        kSelectCharacterRepl.set_finish_pvp_ticket_charge(false);
                    }
                    else
                    {
                        // At the maximum, both start and finish times are cleared to 0. Because of
                        // this, later selections skip the whole recharge block until something
                        // stores a new finish time.
                        pCharacter.SetPvpTicketChargeStartTime(0);
                        pCharacter.SetPvpTicketChargeFinishTime(0);
                        kSelectCharacterRepl.set_finish_pvp_ticket_charge(true);
                    }
                }
                else
                {
                    // The finish time has not been reached yet, so only the not-finished flag is
                    // sent and the count is left unchanged.
                    kSelectCharacterRepl.set_finish_pvp_ticket_charge(false);
                }
            }
            // Sent on every path, reflecting any recharge applied above. The finish time sent next
            // is read back from the character, so it equals the value set on the recharge path.
            kSelectCharacterRepl.set_remain_pvp_ticket_count(pCharacter.GetPvpTicketCount());
            kSelectCharacterRepl.set_pvp_ticket_charge_finish_time(pCharacter.GetPvpTicketChargeFinishTime());
            //-----PvP Ticket -----
            
            // 캐릭터 SelectInfo 생성
            JalvaLor.CharacterInfo spbCharacterInfo = kSelectCharacterRepl.mutable_select_character();
            // The uid is narrowed from long to int here. MakeCharacterInfoPB also changes stored
            // data: it raises the inventory slot count, clears the new flags on items and
            // materials, and seeds and clamps dungeon bosses.
            MakeCharacterInfoPB((int)Uid, spbCharacterInfo, pCharacter, Items, BaseMaterials, DungeonBosses);

            //-----------------------------------------------------------
            bool isNew = pAccount.GetIsRegisterReward();
            // First-time reward: when the register-reward flag is still false, five reward mails
            // are added. All three mail box tab flags are then set true on both the account and
            // the reply. The account is marked so this block runs once per account.
            if (isNew == false)
            {
                SetRegisterReward(pAccount, MailBoxes, pCharacter);                
                pAccount.SetMailBoxTapNew_0 (true);
                pAccount.SetMailBoxTapNew_1 (true);
                pAccount.SetMailBoxTapNew_2 (true);
                kSelectCharacterRepl.set_mailbox_tab_new_0 (true);
                kSelectCharacterRepl.set_mailbox_tab_new_1 (true);
                kSelectCharacterRepl.set_mailbox_tab_new_2 (true);
                pAccount.SetIsRegisterReward(true);
                pAccount.SetIsUrgentUpdateReward(true);
            }
            
            bool isAttended = pAccount.GetIsAttended();
            // When the attended flag is not set, it is set, the reply reports a new day, and the
            // current time is stored as the attend reward receive time.
            if (isAttended != true){
                
                pAccount.SetIsAttended(true);
                kSelectCharacterRepl.set_is_new_day(true);
                pAccount.SetReceiveAttendRewardTime((int)CurrentTime(0));
            }
            
            //-----출석 관련-----
            if (Attends.Count == 0)
            {
                // With no attendance records, a DAILY and a SEVEN_DAYS record are created, both
                // NOT_YET with day count 0 and reward time 0. Each is keyed as type value times
                // 100 plus 1, so a type value of 3 would get key 301. Existing records instead go
                // through SetAttendances.
                DsAttend normalAttend = DsAttend.Create();
                normalAttend.SetType((int)blame_messages.AttendanceType.DAILY);
                normalAttend.SetStatus((int)blame_messages.AttendanceStatus.NOT_YET);
                normalAttend.SetDayCount(0);
                normalAttend.SetRewardReceiveTime(0);
                Attends.Add((int)blame_messages.AttendanceType.DAILY * 100 + 1, normalAttend);

                DsAttend advanceAttend = DsAttend.Create();
                advanceAttend.SetType((int)blame_messages.AttendanceType.SEVEN_DAYS);
                advanceAttend.SetStatus((int)blame_messages.AttendanceStatus.NOT_YET);
                advanceAttend.SetDayCount(0);
                advanceAttend.SetRewardReceiveTime(0);
                Attends.Add((int)blame_messages.AttendanceType.SEVEN_DAYS * 100 + 1, advanceAttend);
            }
            else
            {
                SetAttendances(Attends);
            }

            // Every non-null attendance record is reported with its key, including records just
            // created above.
            foreach (KeyValuePair<int, DsAttend> pairAttend in Attends)
            {
                DsAttend pAttend = pairAttend.Value;

                if (pAttend == null) { continue; }
                
                JalvaLor.AttendInfo add_attendinfo = kSelectCharacterRepl.add_attend_infos();
                MakeAttendInfo(add_attendinfo, pairAttend.Key, pAttend);
            }

            //-----------------------------------------------------------

			// 환생/강화 던전 하루 푼 정보 복원
            bool hasEDRDG = pCharacter.GetHasEnteredDailyRebirthDG();
            // If the character has entered the rebirth dungeon today and IsResetNewDayFlag returns
            // true for the recorded entry time, the entered flag and the entry count are both
            // cleared.
            if (hasEDRDG == true)
            {
                int enteredDailyRebirthTime = pCharacter.GetEnteredDailyRebirthDGTime();
                bool needReset = IsResetNewDayFlag(enteredDailyRebirthTime);
                if (needReset == true)
                {
                    pCharacter.SetHasEnteredDailyRebirthDG(false);
                    pCharacter.SetEnterRebirthDGCount(0);
                }
            }


            // Same reset rule as the rebirth dungeon, applied to the enchant dungeon flag and its
            // entry count.
            bool hasEDEDG = pCharacter.GetHasEnteredDailyEnchantDG();
            if (hasEDEDG == true)
            {
                int enteredDailyEnchantTime = pCharacter.GetEnteredDailyEnchantDGTime();
                bool needReset = IsResetNewDayFlag(enteredDailyEnchantTime);
                if (needReset == true)
                {
                    pCharacter.SetHasEnteredDailyEnchantDG(false);
                    pCharacter.SetEnterEnchantDGCount(0);
                }
            }

            // 클라에 먼저 총전승포인트 보내기.
            // 순서를 바꾸면 안됨
            kSelectCharacterRepl.set_my_total_skillpoint(TotalGiveSkillPoint);
            
            // These values are read after the daily resets above. The matching fields inside the
            // character info were filled earlier in MakeCharacterInfoPB, before those resets ran.
            kSelectCharacterRepl.set_can_enter_rebirth_dungeon(pCharacter.GetHasEnteredDailyRebirthDG());
            kSelectCharacterRepl.set_enter_count_rebirth_dg(pCharacter.GetEnterRebirthDGCount());
            kSelectCharacterRepl.set_can_enter_enchant_dungeon(pCharacter.GetHasEnteredDailyEnchantDG());
            kSelectCharacterRepl.set_enter_count_enchant_dg(pCharacter.GetEnterEnchantDGCount());
            //--------------------------------------------
            
            // 로그인 시각 갱신!
            pAccount.SetLastLoginTime((int)CurrentTime(0));
            
            // 보유 캐쉬.
            kSelectCharacterRepl.set_tutorial_is_complete(pCharacter.GetTutorial_IsComplete());
            // The mail box tab flags are read back from the account. They are true after a
            // first-time reward, otherwise they keep their stored values.
            kSelectCharacterRepl.set_remain_cash(pAccount.GetCash());
            kSelectCharacterRepl.set_mailbox_tab_new_0 (pAccount.GetMailBoxTapNew_0());
            kSelectCharacterRepl.set_mailbox_tab_new_1 (pAccount.GetMailBoxTapNew_1());
            kSelectCharacterRepl.set_mailbox_tab_new_2 (pAccount.GetMailBoxTapNew_2());
            
            // Every path that reaches this point reports no error.
            kSelectCharacterRepl.set_error_code(ErrorCode.ERROR_CODE_NONE);
            kSelectCharacterRepl.set_current_stance(pCharacter.GetCurrentStance());

            // Saving happens once, after every change made above, just before the reply is handed
            // back.
            LocalDBManager.instance.SaveAccount(pAccount);
            return kSelectCharacterRepl;
        }

        /// <summary>
        /// Advances claimed missions to their next step. Only keys whose last decimal digit is 4 or
        /// 9 are considered; negative keys never qualify, since for example -4 % 10 is -4. Worked
        /// example: key 14 at step 2 looks up row 1402. If that row's m_lCount is 5, it is not
        /// repeatable and the reward was taken, so the step becomes 3 and the reward flag is
        /// cleared.
        /// </summary>
        void SetMissionStepByReward(Dictionary<int, DsMission> missions)
        {
            int missionType = 0;
            DsMission pMission = null;

			foreach( KeyValuePair<int, DsMission> pair in missions )
			{
				pMission = pair.Value;
				missionType = pair.Key;
				
				if(null == pMission)
					continue;

				int indexType = missionType % 10;
				if( indexType != 4 && indexType != 9)
					continue;

				int step = pMission.GetStep();
				// The composite table key is the mission key times 100 plus the step, the same
				// scheme MakeMissionInfo uses.
				int originalKey = missionType * 100 + step;
				
				DataSchema.DsDataTable.MissionDataTable pStepInfo = DataSchema.DsDataTable.GetMissionDataTable(originalKey);
				
				// Missions whose current step has no table row are left untouched.
				if( null == pStepInfo )
					continue;
				
				// At most one step is advanced per call. A mission already at m_lCount, or a
				// repeatable one, keeps its step.
				if( step < pStepInfo.m_lCount && false == pStepInfo.m_bMissionRepeat && true == pMission.GetIsReward() )
				{
					pMission.SetStep(step + 1);
					pMission.SetIsReward(false);
				}
			}
        }

        /// <summary>
        /// Sends the composite index (key times 100 plus step) together with count and reward flag.
        /// The state comes from the table row: REWARD whenever the reward was taken, otherwise NONE
        /// below m_lMissionValue and SUCCESE at or above it. Example: index 1403, count 7 against a
        /// value of 10, not rewarded, gives NONE. Without a table row the state is never set.
        /// </summary>
        void MakeMissionInfo(int lIndex, JalvaLor.MissionInfo pMissionInfo, DsMission pMission)
        {
            int key = lIndex * 100 + pMission.GetStep();
            int count = pMission.GetCount();
            bool isReward = pMission.GetIsReward();

            pMissionInfo.set_index(key);
            pMissionInfo.set_count(count);
            pMissionInfo.set_is_reward(isReward);

            DataSchema.DsDataTable.MissionDataTable pStepInfo = DataSchema.DsDataTable.GetMissionDataTable(key);

            if (pStepInfo != null)
            {
                if (count < pStepInfo.m_lMissionValue)
                {
                    if (isReward == false)
                    {
                        pMissionInfo.set_state(MISSION_CLEAR_STATE.MISSION_CLEAR_STATE_NONE);
                    }
                    else
                    {
                        pMissionInfo.set_state(MISSION_CLEAR_STATE.MISSION_CLEAR_STATE_REWARD);
                    }
                }
                else
                {
                    if (isReward == false)
                    {
                        pMissionInfo.set_state(MISSION_CLEAR_STATE.MISSION_CLEAR_STATE_SUCCESE);
                    }
                    else
                    {
                        pMissionInfo.set_state(MISSION_CLEAR_STATE.MISSION_CLEAR_STATE_REWARD);
                    }
                }
            }
        }

        /// <summary>
        /// The dictionary key becomes the skill id. The four tier values sent are the same ones
        /// totalled for the skill point balance.
        /// </summary>
        void MakeSkillInfo(int lIndex, JalvaLor.SkillInfo pSkillInfo, DsSkill pSkill)
        {
            pSkillInfo.set_id(lIndex);
            pSkillInfo.set_stance(pSkill.GetStance());
            pSkillInfo.set_slot_no(pSkill.GetSlotNo());
            pSkillInfo.set_first(pSkill.GetFirst());
            pSkillInfo.set_second(pSkill.GetSecond());
            pSkillInfo.set_third(pSkill.GetThird());
            pSkillInfo.set_fourth(pSkill.GetFourth());
            pSkillInfo.set_isopen(pSkill.GetIsOpen());
        }
        
        /// <summary>
        /// The shop code sent is the dictionary key, not a value read from the shop object.
        /// </summary>
        void MakeMyShopInfo(int Index, JalvaLor.MyShopInfo pMyShopInfo, DsMyShop pMyShop)
        {
            pMyShopInfo.set_code(Index);
            pMyShopInfo.set_level(pMyShop.GetLevel());
            pMyShopInfo.set_start_time(pMyShop.GetStartTime());
        }

        /// <summary>
        /// Forwards every pet field to SetPetInfo by position. Many neighbouring parameters share
        /// the int or bool type, so swapped arguments would still compile; keep this call and that
        /// signature in the same order.
        /// </summary>
        void MakePetInfo(int Index, JalvaLor.PetInfo pMyPetInfo, DsPet pMyPet)
        {
            SetPetInfo(pMyPetInfo, Index, pMyPet.GetGrade(), pMyPet.GetLevel(), 
                pMyPet.GetToughenLevel(), pMyPet.GetEnchantLevel(), pMyPet.GetExpLevel(), pMyPet.GetExp(),
                pMyPet.GetIsEquip(), pMyPet.GetEquipIndex(), pMyPet.GetAcquire(), pMyPet.GetIsAcquire(), pMyPet.GetIsDie(),pMyPet.GetContentIndex(),pMyPet.GetCount());
        }

        /// <summary>
        /// Copies each argument into the matching field of the pet message, with Index becoming the
        /// pet's index.
        /// </summary>
        void SetPetInfo(JalvaLor.PetInfo pMyPetInfo, int Index, int grade, int level, int toughenLevel, int enchantLevel,
        int expLevel, int exp, bool isEquip, int equipIndex, bool bAcquire, bool isAcquire, bool isDie, int cIdx,int count)
        {
            pMyPetInfo.set_index(Index);
            pMyPetInfo.set_grade(grade);
            pMyPetInfo.set_level(level);
            pMyPetInfo.set_toughen_level(toughenLevel);
            pMyPetInfo.set_enchant_level(enchantLevel);
            pMyPetInfo.set_exp_level(expLevel);
            pMyPetInfo.set_exp(exp);
            pMyPetInfo.set_is_equip(isEquip);
            pMyPetInfo.set_equip_index(equipIndex);
            //펫 획득 추가.
            pMyPetInfo.set_acquire(bAcquire);
            //실제 플레이어가 획든했느냐?
            pMyPetInfo.set_is_acquire(isAcquire);
            
            pMyPetInfo.set_is_die(isDie);
            pMyPetInfo.set_cont_index(cIdx);

            //몇 미터를 갔는지?
            pMyPetInfo.set_count(count);
        }

        /// <summary>
        /// Adds two slot rows keyed by the dictionary's count at the moment of each add, so an
        /// empty dictionary gets keys 0 and 1. The first row starts with level 1 in all three
        /// positions, and the second with level 0. Every position holds pet index -1. Add throws if
        /// a key equal to the current count already exists.
        /// </summary>
        void SetFirstPetSlot(Dictionary<int, DsPetSlot> _PetSlots)
        {
            DsPetSlot Slot = null;

            int index = 0;
            
            int petIndex = -1;
            
            //유저 펫 슬롯 1
            index = _PetSlots.Count;
            Slot = DsPetSlot.Create();
            Slot.SetType((int)PetSlotType.PetSlotType_First);
            Slot.SetFirstSlot_Level(1);
            Slot.SetFirstSlot_PetIndex(petIndex);
            Slot.SetSecondSlot_Level(1);
            Slot.SetSecondSlot_PetIndex(petIndex);
            Slot.SetThirdSlot_Level(1);
            Slot.SetThirdSlot_PetIndex(petIndex);
            _PetSlots.Add(index, Slot);
            
            //유저 펫 슬롯 2
            index = _PetSlots.Count;
            Slot = DsPetSlot.Create();
            Slot.SetType((int)PetSlotType.PetSlotType_Second);
            Slot.SetFirstSlot_Level(0);
            Slot.SetFirstSlot_PetIndex(petIndex);
            Slot.SetSecondSlot_Level(0);
            Slot.SetSecondSlot_PetIndex(petIndex);
            Slot.SetThirdSlot_Level(0);
            Slot.SetThirdSlot_PetIndex(petIndex);
            _PetSlots.Add(index, Slot);
        }

        void MakePetSlotInfo(JalvaLor.PetSlotInfo info, DsPetSlot pSlot)
        {
            // Copies the slot type and, for each of the three positions, its level and pet index.
            info.set_type(pSlot.GetType());
            //첫번째 펫이 폭주 하였을 때.
            info.set_first_slot_level(pSlot.GetFirstSlot_Level());
            info.set_first_slot_petindex(pSlot.GetFirstSlot_PetIndex());
            
            //두번째 펫이 폭주 하였을 때.
            info.set_second_slot_level(pSlot.GetSecondSlot_Level());
            info.set_second_slot_petindex(pSlot.GetSecondSlot_PetIndex());
            
            //세번째 펫이 폭주 하였을 때.
            info.set_third_slot_level(pSlot.GetThirdSlot_Level());
            info.set_third_slot_petindex(pSlot.GetThirdSlot_PetIndex());
        }

        //튜토리얼 만들기.
        DsTutorial CreateTutorial(Dictionary<int, DsTutorial> Tutorials, int type)
        {
            // Creates an incomplete tutorial and adds it under the given type. A type already
            // present makes Dictionary.Add throw. The object is returned so the caller can mark it
            // complete after it has been stored.
            DsTutorial pTutorial = DsTutorial.Create();
            pTutorial.SetIsComplete(false);
            
            Tutorials.Add(type, pTutorial);
            
            return pTutorial;
        }
        
        //튜토리얼 Packet 만들기.
        void MakeTutorialInfo(JalvaLor.TutorialInfo info, int type, DsTutorial _Tutorial)
        {
            // The int type is cast to the message's TutorialType enum without a range check.
            info.set_type((blame_messages.TutorialType)type);
            info.set_is_complete(_Tutorial.GetIsComplete());
        }

        // 샵 구매 내역.
        void MakeShopPurchasedInfo(int code, JalvaLor.ShopPurchasedInfo pShopPurchasedInfo, DsShopInfo pShopInfo)
        {
            // The shop code is the dictionary key. Times are sent after any reset the caller
            // applied for expired timers.
            pShopPurchasedInfo.set_shop_code(code);
            pShopPurchasedInfo.set_purchased_time(pShopInfo.GetPurchasedTime ());
            pShopPurchasedInfo.set_count(pShopInfo.GetPurchasedCount());
            pShopPurchasedInfo.set_finish_time(pShopInfo.GetFinishTime());
            pShopPurchasedInfo.set_flat_rate_ticket_index(pShopInfo.GetFlatRateTicketIndex ());
        }
        
        /// <summary>
        /// Fills the character info message. skillpoint1 is derived from level as level minus 1, so
        /// level 30 sends 29, rather than using the stored SkillPoint1. The method also changes
        /// stored data: inventory slots are raised to at least 100, items and materials lose their
        /// new flag, a missing dungeon boss list is seeded, and boss levels are capped.
        /// </summary>
        void MakeCharacterInfoPB(int lUid, JalvaLor.CharacterInfo pCharacterInfo, DsCharacter pCharacter, Dictionary<int, DsItem> Items, Dictionary<int, DsBaseMaterial> BaseMaterials, Dictionary<int, DsDungeonBoss> DungeonBosses)
        {
            int lLevel = pCharacter.GetLevel();
            int lLevelforPoint = lLevel - 1;

            pCharacterInfo.set_uid(lUid);
            pCharacterInfo.set_name(pCharacter.GetName());
            pCharacterInfo.set_attrclass((CharacterClass)pCharacter.GetAttrClass());
            pCharacterInfo.set_level(lLevel);
            pCharacterInfo.set_exp(pCharacter.GetExp());
            pCharacterInfo.set_currentstage(pCharacter.GetCurrentStage());
            int extendInventorySlotCount = pCharacter.GetExtendInventorySlotCount();
            // A stored slot count below 100 is raised to 100 on the character before sending, so
            // 80 becomes 100 while 120 is kept.
            if (extendInventorySlotCount < 100)
            {
                pCharacter.SetExtendInventorySlotCount(100);
            }
            pCharacterInfo.set_extendinventoryslotcount(pCharacter.GetExtendInventorySlotCount());
            pCharacterInfo.set_extendinventorycount(pCharacter.GetExtendInventoryCount());
            // Uses level minus one, not the stored SkillPoint1 that the caller added to the
            // granted total.
            pCharacterInfo.set_skillpoint1(lLevelforPoint);
            pCharacterInfo.set_skillpoint2(pCharacter.GetSkillPoint2()); // 차후에 외부 추가로 주는 부분은 여기에 저장.
            pCharacterInfo.set_current_stance((StanceType)pCharacter.GetCurrentStance());
            pCharacterInfo.set_rebirthtimes(pCharacter.GetRebirthTimes());
            pCharacterInfo.set_rebirth_floor(pCharacter.GetRebirthFloor());
            pCharacterInfo.set_rebirth_stone(pCharacter.GetRebirthStone());
            pCharacterInfo.set_has_entered_rebirthdg(pCharacter.GetHasEnteredDailyRebirthDG());
            pCharacterInfo.set_enter_count_rebirthdg(pCharacter.GetEnterRebirthDGCount());
            pCharacterInfo.set_enchant_stone(pCharacter.GetEnchantStone());
            pCharacterInfo.set_has_entered_enchantdg(pCharacter.GetHasEnteredDailyEnchantDG());
            pCharacterInfo.set_enter_count_enchantdg(pCharacter.GetEnterEnchantDGCount());
            pCharacterInfo.set_gold(pCharacter.GetGold());
            pCharacterInfo.set_coin(pCharacter.GetCoin());
            pCharacterInfo.set_rebirth_level(pCharacter.GetRebirthLevel());
            pCharacterInfo.set_rebirth_exp(pCharacter.GetRebirthExp());

            pCharacterInfo.set_max_floor(pCharacter.GetMaxCurrentStage());
            pCharacterInfo.set_max_rebirthtimes(pCharacter.GetMaxRebirthTimes());
            pCharacterInfo.set_playtime(pCharacter.GetPlayTime());
            pCharacterInfo.set_total_playtime(pCharacter.GetTotalPlayTime());
            pCharacterInfo.set_killmonster(pCharacter.GetKillMonsterCount());
            pCharacterInfo.set_total_killmonster(pCharacter.GetTotalKillMonsterCount());
            pCharacterInfo.set_gaingold(pCharacter.GetGainGold());
            pCharacterInfo.set_max_gaingold(pCharacter.GetMaxGainGold());
            pCharacterInfo.set_gaincoin(pCharacter.GetCoin());
            pCharacterInfo.set_max_gaincoin(pCharacter.GetMaxGainCoin());
            pCharacterInfo.set_pvp_ticket_count(pCharacter.GetPvpTicketCount());
            pCharacterInfo.set_pvp_score(pCharacter.GetPvpScore());
            pCharacterInfo.set_ticket_boss_dungeon(pCharacter.GetTicketBossDungeon());
            pCharacterInfo.set_immotal_stone(pCharacter.GetImmotalStone());
            pCharacterInfo.set_enchantdglevel(pCharacter.GetEnchantDG_Level());
            pCharacterInfo.set_rebirthdglevel(pCharacter.GetRebirthDG_Level());

            foreach (KeyValuePair<int, DsItem> pair in Items)
            {
                DsItem pairItem = pair.Value;

                if(pairItem == null) { continue; }

                // 로그인 후에는 Old 처리가 되어야 한다.
                pairItem.SetisNew(false);
                JalvaLor.ItemInfo add_item = pCharacterInfo.add_items();
                MakeItemInfo(pair.Key, add_item, pairItem);
            }

            foreach (KeyValuePair<int, DsBaseMaterial> pair in BaseMaterials)
            {
                DsBaseMaterial mat = pair.Value;

                if (mat == null) { continue; }

                // 로그인 후에는 Old 처리가 되어야 한다.
                mat.SetisNew(false);
                var add_mat = pCharacterInfo.add_materials();
                // A value of 0 is passed explicitly, the same as the parameter's default.
                MakeBaseMaterialInfo(pair.Key, add_mat, mat, 0);
            }


            int count = DungeonBosses.Count;
            int index = 20001;
            // When no dungeon boss records exist, one is created at map index 20001 with level 1
            // and added to the character's dictionary.
            if (count == 0)
            {
                var dbosses = DsDungeonBoss.Create();
                dbosses.SetLevel(1);
                DungeonBosses.Add(index, dbosses);
            }

            foreach (KeyValuePair<int, DsDungeonBoss> pair in DungeonBosses)
            {
                DsDungeonBoss item = pair.Value;
                if (item == null) continue;

                // Levels above 20 are lowered to 20 on the stored object before reporting, so 25
                // becomes 20 and 20 stays.
                if (item.GetLevel() > 20)
                {
                    item.SetLevel(20);
                }

                JalvaLor.DungeonBossInfo add_item = pCharacterInfo.add_dungeon_boss_info();
                MakeDungeonBossInfo(add_item, pair.Key, item);
            }
        }
        
        /// <summary>
        /// The uid is the dictionary key and remain is the stored count. The value argument is sent
        /// unchanged, so the caller decides it.
        /// </summary>
        void MakeBaseMaterialInfo(int uid, JalvaLor.BaseMaterialInfo pBaseMaterialInfo, DsBaseMaterial mat, int value = 0)
        {
            pBaseMaterialInfo.set_uid(uid);
            pBaseMaterialInfo.set_item_index(mat.GetIndex());
            pBaseMaterialInfo.set_value(value);
            pBaseMaterialInfo.set_remain(mat.GetCount());
            pBaseMaterialInfo.set_is_new(mat.GetisNew());
        }

        void MakeDungeonBossInfo(JalvaLor.DungeonBossInfo info, int mapIdx, DsDungeonBoss _DungeonBoss)
        {
            // The dictionary key is sent as the boss map index.
            info.set_boss_map_index(mapIdx);
            info.set_boss_level(_DungeonBoss.GetLevel());
        }
        
        /// <summary>
        /// Adds five reward mails in a fixed order: 10000 cash as mail type 2, material 1202 x1,
        /// material 1201 x1, item 10001 x100 as type 3, and equipment 30017 whose index travels as
        /// the value. Each takes the account's mail box order plus one and stores it back
        /// immediately, so starting from order 7 they get 8 through 12.
        /// </summary>
        void SetRegisterReward(DsAccount pAccount, Dictionary<int, DsMailABox> MailBoxes, DsCharacter pCharacter)
        {
            MailBoxOwn eOwn = MailBoxOwn.MailBoxOwnReward;
            string mailboxReason = "신규가입보상";
            // A single expiry time, one day ahead, is computed once and shared by all five mails.
            int remainTime = GetMailExpiryDate(MailExpiryType.MailExpiryTypeDate);
            int value = 0;
                        
            // 캐쉬 10000원 지급 
            value = 10000;
            // The order is written back right after each send so the next mail reads the
            // incremented value.
            int orderCount = pAccount.GetMailBoxOrder() + 1;
            SendMailToMailBox (MailBoxes
                            , orderCount
                            , eOwn
                            , 2
                            , (int)MailBoxSource.MailBoxSourceEvent
                            , (int)RewardType.RewardTypeCash
                            , value
                            , mailboxReason
                            , remainTime
                            );
            pAccount.SetMailBoxOrder(orderCount);

            // 강화석 ID 1202
            int itemIndex = 1202;
            orderCount = pAccount.GetMailBoxOrder() + 1;
            SendItemMailToMailBox (MailBoxes
                               , orderCount
                               , eOwn
                               , 1
                               , (int)MailBoxSource.MailBoxSourceEvent
                               , (int)RewardType.RewardTypeMaterial
                               , itemIndex
                               , 1
                               , mailboxReason
                               , remainTime
                               );
            pAccount.SetMailBoxOrder(orderCount);

            // 강화석 ID 1201
            itemIndex = 1201;
            orderCount = pAccount.GetMailBoxOrder() + 1;
            SendItemMailToMailBox (MailBoxes
                               , orderCount
                               , eOwn
                               , 1
                               , (int)MailBoxSource.MailBoxSourceEvent
                               , (int)RewardType.RewardTypeMaterial
                               , itemIndex
                               , 1
                               , mailboxReason
                               , remainTime
                               );
            pAccount.SetMailBoxOrder(orderCount);


            // 혈석 100개
            itemIndex = 10001;
            value = 100;
            orderCount = pAccount.GetMailBoxOrder() + 1;
            // Unlike the two earlier item mails, this one uses RewardTypeItem and a quantity of
            // 100.
            SendItemMailToMailBox(MailBoxes, orderCount, eOwn, 3, (int)MailBoxSource.MailBoxSourceEvent
                                    , (int)RewardType.RewardTypeItem, itemIndex, value, mailboxReason, remainTime);

            pAccount.SetMailBoxOrder(orderCount);


            // 악몽의 가면 ID 30017
            itemIndex = 30017;
            orderCount = pAccount.GetMailBoxOrder() + 1;
            // The equipment reward goes through SendMailToMailBox, so its item index is stored as
            // the mail value.
            SendMailToMailBox (MailBoxes
                               , orderCount
                               , eOwn
                               , 1
                               , (int)MailBoxSource.MailBoxSourceEvent
                               , (int)RewardType.RewardTypeEquipment
                               , itemIndex
                               , mailboxReason
                               , remainTime
                               );
            pAccount.SetMailBoxOrder(orderCount);
        }
        
        /// <summary>
        /// Date type returns seconds from 1970-01-01 to DateTime.Now plus one day. Forever returns
        /// -1, and any other type returns 0. DateTime.Now is local wall-clock time and the epoch
        /// value has no kind, so the difference counts local clock seconds. Example: Now 1,000,000
        /// seconds past the epoch gives 1,086,400. The result is narrowed to int.
        /// </summary>
        int GetMailExpiryDate(MailExpiryType type)
        {
            long expiredTime = 0;
            // Despite its name, this value is the number of days added to the current time.
            int orderCount = 1;
            
            if(type == MailExpiryType.MailExpiryTypeDate)
            {
                var utcTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                var currentTime = DateTime.Now - utcTime;
                expiredTime = Convert.ToInt64(currentTime.Add(TimeSpan.FromDays(orderCount)).TotalSeconds);
            }
            else if(type == MailExpiryType.MailExpiryTypeForever)
            {
                expiredTime = -1;
            }
            
            return (int)expiredTime;
        }
        
        /// <summary>
        /// Stores the mail under the smallest non-negative key not yet used. Scanning 0 through
        /// Count checks Count plus one candidates against Count existing keys, so a free key is
        /// always found. Keys {0,1,3} give 2, and keys {1,2} give 0. The mail starts marked new.
        /// </summary>
        void SendMailToMailBox(Dictionary<int, DsMailABox> MailBoxes, int orderCount, MailBoxOwn mailboxOwn, int mailboxType, int mailboxSource,
                               int rewardType, int mailboxValue, string mailboxReason, int remainTime)
        {
            int mailIndex = 0;
            for(int i = 0, mailLength = MailBoxes.Count; i <= mailLength; i++)
            {
                if(!MailBoxes.ContainsKey(i))
                {
                    mailIndex = i;
                    break;
                }
            }
            
            DsMailABox mail = DsMailABox.Create();
            mail.SetMailBoxOrderIndex(orderCount);
            mail.SetMailOwned((int)mailboxOwn);
            mail.SetMailBoxType(mailboxType);
            mail.SetMailBoxSource(mailboxSource);
            mail.SetRewardType(rewardType);
            mail.SetValue(mailboxValue);
            mail.SetIsMailNew(true);
            mail.SetReason(mailboxReason);
            mail.SetRemainTime(remainTime);
            
            // -1 is the value GetMailExpiryDate returns for the Forever type. Mail with that
            // remaining time is locked, and all other mail is unlocked.
            if(remainTime == -1)
                mail.SetIsLock(true);
            else
                mail.SetIsLock(false);

            // The key chosen above is known to be absent, so this Add does not throw for a
            // duplicate key.
            MailBoxes.Add(mailIndex, mail);
        }
    }
}
