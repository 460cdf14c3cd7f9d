using UnityEngine;
using System.IO;
using BestHTTP;
using LitJson;
using ProtoBuf;
using System.Collections.Generic;
using System.Collections;
using blame_messages;

namespace syraVex
{
    using syraVex.JalvaLor;
    public partial class DsLocalMachine : NetworkSender
    {
        /// <summary>
        /// Copies the local player's progress stats into a request and runs the local handler. On
        /// success in PVP mode it only joins a multiplayer dungeon. In chapter mode it syncs the
        /// floor numbers from the reply, prepares the next load for the returned
        /// stage_select_state, leaves the game flow and then sends missions.
        /// ERROR_NO_SELECTED_CHARACTER is only logged; every other error also shows a popup.
        /// </summary>
        public void SendPutInCharacterInfoReq(NextStageState stageSelect)
        {
            PutInCharacterInfoReq pRequest = new PutInCharacterInfoReq();
            PutInCharacterInfoRepl pRepl = null;

            PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

            pRequest.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
            pRequest.character_exp = playerInfo.exp;
            pRequest.stage_select_state = stageSelect;

            pRequest.rebirthtimes = playerInfo.RebirthTimes;
            pRequest.pi_max_floor = playerInfo.m_MaxFloor;
            pRequest.pi_max_rebirthtimes = playerInfo.m_MaxRebirthTimes;

            pRequest.pi_playtime = playerInfo.m_PlayTime;
            pRequest.pi_total_playtime = playerInfo.m_TotalPlayTime;
            pRequest.pi_killmonster = playerInfo.m_KillMonsterCount;
            pRequest.pi_total_killmonster = playerInfo.m_MaxKillMonsterCount;

            pRequest.pi_gaingold = playerInfo.m_GainGold;
            pRequest.pi_max_gaingold = playerInfo.m_MaxGainGold;

            // Called before m_PvpAttackPower is read, so the request carries whatever value this
            // call sets.
            PlayerManager.instance.SetPlayerAttackPower();
            pRequest.pvp_attack_power = playerInfo.m_PvpAttackPower;
            pRequest.gold = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold;

            // Runs synchronously. OnPutInCharacterInfo returns a newly built reply on its only
            // path, so pRepl is set before the switch.
            pRepl = OnPutInCharacterInfo(pRequest);

            switch (pRepl.error_code)
            {
                case ErrorCode.ERROR_NONE:
                    {
                        // PVP mode skips all floor bookkeeping and next-stage loading; only the
                        // chapter branch below does those.
                        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP)
                        {
                            // The dungeon id is stored on RaidManager first and then passed from
                            // there, so both hold the same value.
                            RaidManager.instance.dungeonID = 20010;
                            NetworkManager.instance.networkSender.SendJoinMulti(RaidManager.instance.dungeonID, MultiMode.MULTIMODE_THREE);
                        }

                        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER)
                        {
                            // Only fields the reply marks as specified are copied, so an unset
                            // current_stage leaves m_CurFloor as it was.
                            if (pRepl.current_stageSpecified)
                            {
                                PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_CurFloor = (int)pRepl.current_stage;
                            }

                            if (pRepl.max_stageSpecified)
                            {
                                PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_MaxFloor = (int)pRepl.max_stage;

                                // Keeps the max floor from falling below the current floor. For
                                // example, with current 12 and a reply max of 10, max becomes 12.
                                // This check reads and writes playerInfoList rather than
                                // m_PlayerInfo.
                                if (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor > PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxFloor)
                                {
                                    PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxFloor = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor;
                                }
                            }

                            // The handler echoes the requested state back, so this picks the same
                            // branch that advanced or reset the stored stage.
                            switch (pRepl.stage_select_state)
                            {
                                case NextStageState.NEXT_STAGE:
                                    // Loads the NextStage of the last played map. If that map's
                                    // ThemeIndex differs from the stored m_PreThemeIdx,
                                    // SetClearNextTheme is also called.
                                    int nextStage = MapManager.instance.LastPlayMapData.NextStage;
                                    InGameManager.instance.SetNextStageDatas(nextStage);

                                    if (InGameManager.instance.m_PreThemeIdx != MapManager.instance.LastPlayMapData.ThemeIndex)
                                    {
                                        InGameManager.instance.SetClearNextTheme();
                                    }

                                    MissionManager.instance.CheckMission(eMISSION_KIND.eCLEAR_SINGLE_DUNGEON);

                                    #region [TapJoy Track Event]
                                    int curStage = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor;
                                    // && binds tighter than ||, so this matches stages 1 to 30,
                                    // multiples of 10 below 100, of 50 below 500, of 100 below
                                    // 1000 and of 500 up to 10000. For example, 150 and 700 match,
                                    // while 45 and 750 do not.
                                    if (curStage > 0 && curStage < 31
                                        || ((curStage % 10 == 0) && curStage < 100)
                                        || ((curStage % 50 == 0) && curStage < 500)
                                        || ((curStage % 100 == 0) && curStage < 1000)
                                        || ((curStage % 500 == 0) && curStage <= 10000))
                                    {
                                        // The event name is the activity name with the stage
                                        // number appended.
                                        SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.first_time_experience.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.stageclear_.ToString() + curStage);
                                    }
                                    #endregion

                                    InGameManager.instance.SetNextStageForLoad(NextStageState.NEXT_STAGE);
                                    break;

                                case NextStageState.RETRY_CURRENT_STAGE:
                                    // A retry reloads the stage index of the map just played
                                    // rather than its next stage.
                                    int curStageIndex = MapManager.instance.LastPlayMapData.StageIndex;
                                    InGameManager.instance.SetNextStageDatas(curStageIndex);
                                    InGameManager.instance.SetNextStageForLoad(NextStageState.RETRY_CURRENT_STAGE);
                                    break;

                                case NextStageState.REBIRTH_RETRY:
                                    // Adds the same fixed 10000 offset to the modified current
                                    // floor that SendRebirthReward passes to SetNextFloorInfos for
                                    // REBIRTH_RETRY.
                                    var nextFloor = 10000 + InGameManager.instance.GetModefiedCurrentFloor();
                                    InGameManager.instance.SetNextStageDatas(nextFloor);
                                    InGameManager.instance.SetClearNextTheme();
                                    InGameManager.instance.SetNextStageForLoad(NextStageState.REBIRTH_RETRY);
                                    break;
                            }

                            // Runs after any chapter outcome, once the next stage data is set. It
                            // turns off auto-advance, moves the flow to leaving the game and
                            // clears the save state.
                            InGameManager.instance.m_bAutoNextFloor = false;
                            InGameManager.instance.m_GameFlowState = InGameManager.eGAME_FLOW_STATE.GOOUT_GAME;
                            InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.NONE;

                            // Mission progress is sent only from the chapter branch, after the
                            // stage data above is in place.
                            NetworkManager.instance.networkSender.SendPutInMission();
                        }

                        break;
                    }
                // This case logs only; unlike the default case, it shows no popup.
                case ErrorCode.ERROR_NO_SELECTED_CHARACTER:
                    {
                        Debug.Log("NetworkReceiver.ReceivePutInCharacterInfoRepl() Errcode = " + pRepl.error_code);
                        break;
                    }
                default:
                    {
                        Debug.Log("NetworkReceiver.ReceivePutInCharacterInfoRepl() Errcode = " + pRepl.error_code);

                        // The localized "wrong_request" text is followed by the error code on a
                        // new line.
                        string content = CDataManager.m_LocalText["wrong_request"] + "\n" + pRepl.error_code;
                        PopupManager.instance.ShowPopupOneButton(content, CDataManager.m_LocalText["ok"], null, false);
                        break;
                    }
            }
        }

        /// <summary>
        /// Local handler for stage progress. It loads the account's current character and
        /// overwrites its stats with the request values. It then merges mission progress, writes
        /// gold only if positive and moves the current stage according to the requested state.
        /// Finally it fills the reply with the stored stage numbers and saves the account once at
        /// the end.
        /// </summary>
        private PutInCharacterInfoRepl OnPutInCharacterInfo(PutInCharacterInfoReq pRequest)
        {
            var repl = new PutInCharacterInfoRepl();
            DsAccount account = m_kSchema.Account_Fetch();

            var request = pRequest;
            // These explicit casts are unchecked by default in C#, so a value beyond int range
            // does not throw.
            int characterUID = (int)request.character_uid;
            int characterEXP = (int)request.character_exp;
            NextStageState nextStageState = request.stage_select_state;
            int rebirthTimes = (int)request.rebirthtimes;

            int pMaxFloor = request.pi_max_floor;
            int pMaxRebirthtimes = (int)request.pi_max_rebirthtimes;
            int pPlaytime = (int)request.pi_playtime;
            int pTotalPlaytime = (int)request.pi_total_playtime;
            int pKillmonster = (int)request.pi_killmonster;
            int pTotalKillmonster = (int)request.pi_total_killmonster;
            double pGainGold = request.pi_gaingold;
            double pMaxGainGold = request.pi_max_gaingold;
            double pvpAttackPower = request.pvp_attack_power;
            double gold = request.gold;

            // The character comes from the account's current-character setting, not from the
            // request's character_uid.
            DsCharacter character = account.GetCharacter(account.GetCurrentCharacter());
            var skills = character.FetchSkills();
            var missions = character.FetchMissions();
            var pots = character.FetchPotions();
            var boxes = character.FetchPotions();

            // The stats are overwritten with the client's values without comparing them to the
            // stored ones.
            character.SetExp(characterEXP);
            character.SetRebirthTimes(rebirthTimes);
            character.SetMaxRebirthTimes(pMaxRebirthtimes);
            character.SetPlayTime(pPlaytime);
            character.SetTotalPlayTime(pTotalPlaytime);
            character.SetKillMonsterCount(pKillmonster);
            character.SetTotalKillMonsterCount(pTotalKillmonster);
            character.SetGainGold(pGainGold);
            character.SetMaxGainGold(pMaxGainGold);
            character.SetPvpMyAttackPower((int)pvpAttackPower);

            // Holds the table index of the last round 4 or 9 entry that was applied, so later
            // entries with the same table index are skipped.
            int prevMissionTableIndex = 0;
            foreach (var missionInfo in request.missions)
            {
                var info = missionInfo;
                int missionIndex = (int)info.index;

                // Splits a mission index into parts: index / 100 is the table index, table index %
                // 10 is the round, and index % 100 is the step. For example, 1403 gives table 14,
                // round 4 and step 3.
                int missionTableIndex = missionIndex / 100;
                int missionRound = missionTableIndex % 10;

                // A table index not yet stored gets a fresh mission at step 1 with count 0 and not
                // rewarded. The incoming entry's own step and count are not applied.
                if (missions.ContainsKey(missionTableIndex) == false)
                {
                    var newMission = DsMission.Create();
                    newMission.SetStep(1);
                    newMission.SetCount(0);
                    newMission.SetIsReward(false);

                    missions[missionTableIndex] = newMission;
                }
                else
                {
                    if (prevMissionTableIndex != missionTableIndex)
                    {
                        var mission = missions[missionTableIndex];

                        int missionStep = missionIndex % 100;
                        // Rounds 4 and 9 are updated only while the mission is not rewarded. The
                        // first such entry then locks its table index for the rest of the loop.
                        if (missionRound == 4 || missionRound == 9)
                        {
                            if (!mission.GetIsReward())
                            {
                                mission.SetStep(missionStep);
                                mission.SetCount((int)info.count);
                                mission.SetIsReward(mission.GetIsReward());

                                prevMissionTableIndex = missionTableIndex;
                            }
                        }
                        else
                        {
                            // For other rounds, prevMissionTableIndex never changes, so every
                            // matching entry overwrites and the last one in request order wins.
                            mission.SetStep(missionStep);
                            mission.SetCount((int)info.count);
                            mission.SetIsReward(mission.GetIsReward());
                        }
                    }
                }
            }
           
            // Zero or negative gold in the request keeps the stored amount.
            if (gold > 0)
            {
                character.SetGold(gold);
            }

            switch (nextStageState)
            {
                case NextStageState.NEXT_STAGE:
                    {
                        // Advances one stage and raises the max if it is passed. For example,
                        // current 9 and max 9 become 10 and 10.
                        int curStage = character.GetCurrentStage() + 1;
                        character.SetCurrentStage(curStage);

                        if (curStage > character.GetMaxCurrentStage())
                        {
                            character.SetMaxCurrentStage(curStage);
                        }
                    }
                    break;

                case NextStageState.RETRY_CURRENT_STAGE:
                    {
                        // A retry writes back the same stage, leaving current and max unchanged.
                        int curStage = character.GetCurrentStage();
                        character.SetCurrentStage(curStage);
                    }
                    break;

                case NextStageState.REBIRTH_RETRY:
                    {
                        // Rebirth resets the current stage to 1 but keeps the max stage.
                        character.SetCurrentStage(1);
                    }
                    break;
            }

            // The reply carries the stored values after the update. SendPutInCharacterInfoReq
            // copies them into m_CurFloor and m_MaxFloor.
            repl.set_current_stage(character.GetCurrentStage());
            repl.set_max_stage(character.GetMaxCurrentStage());
            repl.set_stage_select_state(nextStageState);
            repl.set_error_code(ErrorCode.ERROR_NONE);

            // The account is saved once, after all changes and before the reply is returned.
            LocalDBManager.instance.SaveAccount(account);
            return repl;
        }

        /// <summary>
        /// Builds one pet entry per key in m_PutSummonGoldLvUp and sends it with the current attack
        /// power and gold to the local handler. Success needs no client update here; any error
        /// shows a popup.
        /// </summary>
        public void SendPutInPet()
        {
            PutInPetReq pRequest = new PutInPetReq();
            PutInPetRepl pRepl = null;

            pRequest.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;

            foreach (KeyValuePair<int, int> putInfo in InGameManager.instance.m_uiSummon.m_SummonInfo.m_PutSummonGoldLvUp)
            {
                var petInfo = GetMyPetInfoForSending(putInfo.Key);
                pRequest.mypets.Add(petInfo);
            }

            pRequest.pvp_attack_power = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].m_PvpAttackPower;
            pRequest.total_gold = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].gold;
            pRepl = OnPutInPet(pRequest);

            string content = string.Empty;
            switch (pRepl.error_code)
            {
                case ErrorCode.ERROR_NONE:
                    break;
                default:
                    content = CDataManager.m_LocalText["wrong_request"] + "\n" + pRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(content, CDataManager.m_LocalText["ok"], null, false);
                    break;
            }
        }

        /// <summary>
        /// Clears the acquired flag on each listed pet the character owns and skips indexes it does
        /// not own. It then writes gold if positive, overwrites attack power and saves the account.
        /// </summary>
        private PutInPetRepl OnPutInPet(PutInPetReq pRequest)
        {
            var repl = new PutInPetRepl();
            DsAccount account = m_kSchema.Account_Fetch();

            DsCharacter character = account.GetCharacter(account.GetCurrentCharacter());

            var request = pRequest;
            int characterUID = (int)request.character_uid;
            // A gold value of 0 or less leaves stored gold unchanged.
            double totalGold = request.total_gold;
            double pvpAttackPower = request.pvp_attack_power;

            Dictionary<int, DsPet> pets = character.FetchPets();
            foreach (var petInfo in request.mypets)
            {
                var info = petInfo;
                int petIndex = (int)info.index;
                if (pets.ContainsKey(petIndex) == false)
                {
                    continue;
                }

                DsPet pet = null;
                pets.TryGetValue(petIndex, out pet);
                pet.SetIsAcquire(false);
            }

            if (totalGold > 0)
            {
                character.SetGold(totalGold);
            }

            // Unlike gold, attack power is written on every call, truncated to int.
            character.SetPvpMyAttackPower((int)pvpAttackPower);

            repl.set_error_code(ErrorCode.ERROR_NONE);
            LocalDBManager.instance.SaveAccount(account);
            return repl;
        }

        /// <summary>
        /// Requests the rebirth reward; isDouble asks for doubled exp and coins at a gem cost. On
        /// success it applies rebirth info, remaining gems and stones, and the mailbox new flag. It
        /// then queues the rebirth floor with REBIRTH_RETRY and fires a tracking event when the
        /// rebirth level went up. Stone and gem shortages each show their own popup.
        /// </summary>
        public void SendRebirthReward(bool isDouble)
        {
            RebirthRewardReq pRequest = new RebirthRewardReq();
            RebirthRewardRepl pRepl = null;

            pRequest.character_uid = UserManager.instance.m_CurPlayingCharInfo.UniqueIndex;
            pRequest.double_coin = isDouble;

            pRepl = OnRebirthReward(pRequest);

            string content = string.Empty;
            switch (pRepl.error_code)
            {
                case ErrorCode.ERROR_NONE:
                    {
                        PlayerManager.instance.SetPlayerRebirthInfo(pRepl);

                        // OnRebirthReward calls set_remain_cash only on a doubled reward and
                        // set_remain_rebirth_stone only when stones were charged. These guards
                        // apply each value only when the reply marks it specified.
                        if (pRepl.remain_cashSpecified)
                        {
                            UserManager.instance.InsertGoods(RewardType.CASH, pRepl.remain_cash);
                        }

                        if (pRepl.remain_rebirth_stoneSpecified)
                        {
                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertRebirthStone(pRepl.remain_rebirth_stone);
                        }

                        // The handler mails the coins and flags tab 1 as new; the menu's new-mail
                        // mark is refreshed right after.
                        InGameManager.instance.m_MailBoxTapNew[1] = pRepl.mailbox_tap_new_1;
                        InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();

                        int curFloor = InGameManager.instance.GetModefiedCurrentFloor();
                        // Clearing the stored theme index means a later comparison with a map's
                        // ThemeIndex differs unless that index is 0.
                        InGameManager.instance.m_PreThemeIdx = 0;
                        InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.REBIRTH;

                        // Uses the same 10000 offset as the REBIRTH_RETRY branch in
                        // SendPutInCharacterInfoReq. The whole reply is kept in
                        // m_RebirthFinishInfo.
                        InGameManager.instance.SetNextFloorInfos(10000 + curFloor, NextStageState.REBIRTH_RETRY);
                        InGameManager.instance.m_RebirthFinishInfo = pRepl;

                        if (pRepl.rebirth_levelup)
                        {
                              SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.first_time_experience.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.reborn_level_.ToString() + pRepl.rebirth_level);
                        }

                        break;
                    }
                // A missing character is ignored here: no log and no popup.
                case ErrorCode.ERROR_NO_SELECTED_CHARACTER:
                    break;
                case ErrorCode.ERROR_REBIRTH_NOT_ENOUGH_STONE:
                    {
                        content = CDataManager.m_LocalText["notEnoughRebirthStone"];
                        PopupManager.instance.ShowPopupOneButton(content, CDataManager.m_LocalText["ok"], null, false);
                        break;
                    }
                case ErrorCode.ERROR_REBIRTH_NOT_ENOUGH_GEM:
                    {
                        PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"], null, false);
                        break;
                    }
                default:
                    content = CDataManager.m_LocalText["wrong_request"] + "\n" + pRepl.error_code;
                    PopupManager.instance.ShowPopupOneButton(content, CDataManager.m_LocalText["ok"], null, false);
                    break;
            }
        }

        /// <summary>
        /// Local rebirth handler. It works out the stone cost and the optional gem cost and returns
        /// an error before changing anything if either is short. Otherwise it charges stones,
        /// raises the rebirth floor and adds rebirth exp with level-ups. It then mails the coin
        /// reward, deducts gems when doubling, fills the reply and saves the account.
        /// </summary>
        private RebirthRewardRepl OnRebirthReward(RebirthRewardReq pRequest)
        {
            var repl = new RebirthRewardRepl();
            DsAccount account = m_kSchema.Account_Fetch();

            DsCharacter dCharacter = account.GetCharacter(account.GetCurrentCharacter());

            var request = pRequest;
            int characterUID = (int)request.character_uid;
            bool isDouble = request.double_coin;
            var myshops = dCharacter.FetchMyShops();

            var buffs = dCharacter.FetchEnableAffects();
            
            var maibox = account.FetchMailABoxes();

            var curFloor = dCharacter.GetCurrentStage();
            var maxFloor = dCharacter.GetRebirthFloor();

            int curRebirthStonePrice = 0;

            var curRebirthStone = dCharacter.GetRebirthStone();
            var curCash = account.GetCash();

            // The stone cost is the floors between the current floor and the rebirth floor,
            // divided by 50 in integer division, with a minimum of 1. For example, rebirth floor
            // 300 and current 180 give 120 / 50 = 2. The gem cost is 5% of the floor, rounded:
            // floor 180 gives 9.
            int addStone = (maxFloor - curFloor) / 50;
            int addCash = (int)Mathf.Round(curFloor * 0.05f);

            if (addStone < 1)
            {
                addStone = 1;
            }

            // Stones are required only when the current floor does not exceed the stored rebirth
            // floor; rebirthing from a new highest floor costs none.
            if (curFloor <= dCharacter.GetRebirthFloor() && (curRebirthStone - addStone) < 0)
            {
                repl.set_error_code(ErrorCode.ERROR_REBIRTH_NOT_ENOUGH_STONE);
                return repl;
            }

            // The gem cost applies only when doubling and is capped at 500. For example, floor
            // 12000 gives 600, which becomes 500.
            if (isDouble == true)
            {
                if (addCash > 500)
                {
                    addCash = 500;
                }

                if ((curCash - addCash) < 0)
                {
                    repl.set_error_code(ErrorCode.ERROR_REBIRTH_NOT_ENOUGH_GEM);
                    return repl;
                }
            }

            // The rebirth floor is still unchanged here, so this charges stones in exactly the
            // case the check above validated.
            if (curFloor <= dCharacter.GetRebirthFloor())
            {
                curRebirthStonePrice = curRebirthStone - addStone; 
                if (curRebirthStonePrice < 0)
                    curRebirthStonePrice = 0;

                dCharacter.SetRebirthStone(curRebirthStonePrice);
                repl.set_remain_rebirth_stone(dCharacter.GetRebirthStone());
            }

            // The rebirth floor only ever rises, so it records the highest floor rebirthed from.
            if (curFloor > dCharacter.GetRebirthFloor())
            {
                dCharacter.SetRebirthFloor(curFloor);
            }

            // These defaults only reach the reply through a level-up, which overwrites them from
            // the level table.
            int max_Lv_Char = 25;
            int max_Lv_Pet = 0;
            int curLvOfRebirth = 0;

            bool needCheckLevelUp = false;
            int curLevel = dCharacter.GetRebirthLevel();
            // Exp earned from the floor, doubled when isDouble, is added to the stored rebirth exp
            // before the level loop.
            var addSkilPointExp = GetRebornExp(curFloor);
            int totalExp = 0;

            if (isDouble == true)
            {
                addSkilPointExp *= 2;
            }

            totalExp = (int)dCharacter.GetRebirthExp() + addSkilPointExp;

            // Can level up several times in one call. Each pass looks up the row for that level
            // and, if the exp covers m_NextExp, subtracts it and stores level+1; otherwise it
            // stores the remaining exp and stops. For example, level 3 with 250 exp, row 3 NextExp
            // 100 and row 4 NextExp 200 ends at level 4 with 150.
            for (curLvOfRebirth = curLevel; curLvOfRebirth < 100; curLvOfRebirth++)
            {
                var rebornData = DsDataTable.GetLevelUpRebornDataTable(curLvOfRebirth);
                if (rebornData == null)
                {
                    // This return comes before SaveAccount but after the stone count and rebirth
                    // floor were set on the character.
                    repl.set_error_code(ErrorCode.ERROR_INITIALIZE_DATATABLE);
                    return repl;
                }

                // Rereading the stored level ties each pass to the level just written; it matches
                // the loop index on every pass that follows a level-up.
                curLevel = dCharacter.GetRebirthLevel();
                if (curLevel == curLvOfRebirth)
                {
                    if (totalExp >= rebornData.m_NextExp)
                    {
                        totalExp -= rebornData.m_NextExp;
                        dCharacter.SetRebirthLevel(curLevel + 1);
                        dCharacter.SetRebirthExp(totalExp);
                        needCheckLevelUp = true;
                        repl.set_rebirth_levelup(true);

                        // Each max level is the row's base plus its add amount. With several
                        // level-ups, the last row passed sets the reply.
                        max_Lv_Char = rebornData.m_Max_Lv_Char + rebornData.m_add_Max_Lv_Character;
                        repl.set_char_max_lv(max_Lv_Char);

                        max_Lv_Pet = rebornData.m_Max_Lv_Pet + rebornData.m_add_Max_Lv_Pet;
                        repl.set_pet_max_level(max_Lv_Pet);
                    }
                    else
                    {
                        dCharacter.SetRebirthExp(totalExp);
                        break;
                    }
                }
            }

            var restrictionDT = DsDataTable.GetRestrictionDataTable();
           
            int medalUniqueIndex = 104; // 환생 노드 3
            double coinBonus = 0;
            // The bonus is a percentage. It is non-zero only when shop entry 104 exists and is not
            // null, in which case the medal-level bonus and the rebirth-level coin ratio are both
            // added. Otherwise the rebirth-level ratio is not added either.
            if (myshops.ContainsKey(medalUniqueIndex) == false)
            {
                coinBonus = 0;
            }
            else
            {
                DsMyShop myshop = null;
                myshops.TryGetValue(medalUniqueIndex, out myshop);
                
                if (myshop == null)
                {
                    coinBonus = 0;
                }
                else
                {
                    int medalLevel = myshop.GetLevel();
                    coinBonus = GetCoinBonus(medalLevel);
                    coinBonus += GetRebirthLevelAttribute_CoinGainRatio(dCharacter);
                }
            }
            
            double addCoin = GetRebirthCoinReward(curFloor, coinBonus);
            if (isDouble == true)
            {
                addCoin *= 2;
            }

            // Attr class 1 addresses the fighter, 2 the magician, and any other value the whole
            // account.
            var mailBoxOwner = MailBoxOwn.OWN_TOTAL;
            if (dCharacter.GetAttrClass() == 1)
            {
                mailBoxOwner = MailBoxOwn.OWN_FIGHTER;
            }
            else if (dCharacter.GetAttrClass() == 2)
            {
                mailBoxOwner = MailBoxOwn.OWN_MAGICIAN;
            }

            var TitleMsg = "환생 보상";
            var ExpiryMsg = GetMailExpiryDate(MailExpiryType.EXPIRY_30DAY);
            // The mail order advances by one per mail and is stored right after sending, so the
            // next mail gets the following number.
            int BoxOder = account.GetMailBoxOrder() + 1; 

            // Coins reach the player through the mailbox rather than being added directly. The
            // tab-1 flag set here is what SendRebirthReward copies into m_MailBoxTapNew[1].
            SendMailToMailBox(maibox, BoxOder, mailBoxOwner, 2, 9, (int)RewardType.Coin, (int)addCoin, TitleMsg, ExpiryMsg);
            account.SetMailBoxOrder(BoxOder);
            account.SetMailBoxTapNew_1(true);
            repl.set_mailbox_tap_new_1(true);
          
            // The coin amount is truncated to long for the reply.
            repl.set_add_coin((long)addCoin);

            double clampedCash = 0;
            // Gems are deducted only on a doubled reward. The earlier check keeps the result from
            // being negative, and the clamp to 0 covers it regardless.
            if (isDouble == true)
            {
                curCash -= addCash;
                clampedCash = curCash;
                if (clampedCash < 0)
                    clampedCash = 0;

                account.SetCash((long)clampedCash);               
                repl.set_remain_cash(account.GetCash());
            }
           
            repl.set_rebirth_level(dCharacter.GetRebirthLevel());
            repl.set_rebirth_exp(dCharacter.GetRebirthExp());
            repl.set_add_rebirth_exp(addSkilPointExp);
            repl.set_rebirth_floor(dCharacter.GetRebirthFloor());
            repl.set_error_code(ErrorCode.ERROR_NONE);

            LocalDBManager.instance.SaveAccount(account);

            return repl;
        }

        /// <summary>
        /// Rebirth exp is floor + m_StageReborn_ExpCoef * floor^m_StageReborn_ExpQuot, truncated to
        /// int. For example, with a coefficient of 0.5 and exponent of 1.2, floor 100 gives 100 +
        /// 0.5 * 251.19, which truncates to 225.
        /// </summary>
        private int GetRebornExp(int floor)
        {
            var mfDT = DsDataTable.GetMapFactorDataTable();
            var curFloor = floor;

            var floorPow = Mathf.Pow(curFloor, (float)mfDT.m_StageReborn_ExpQuot);
            return (int)(curFloor + mfDT.m_StageReborn_ExpCoef * floorPow);
        }

        /// <summary>
        /// Rounds level^m_lCoinBQuot first, then rounds m_lCoinBValue + m_lCoinBNorm * that result.
        /// For example, level 3, exponent 2, value 5 and norm 2 give 9 and then 23.
        /// </summary>
        private int GetCoinBonus(int coinStatLevel)
        {
            var dt = DsDataTable.GetShopFactorDataTable();
            var medalAddQuot = dt.m_lMedalAddQuotValue;

            var powValue = Mathf.Round(Mathf.Pow(coinStatLevel, (float)(dt.m_lCoinBQuot)));
            return (int)Mathf.Round((float)(dt.m_lCoinBValue + dt.m_lCoinBNorm * powValue));
        }

        /// <summary>
        /// Returns the coin gain ratio from the row for the current rebirth level, or 0 when no row
        /// exists for that level.
        /// </summary>
        private float GetRebirthLevelAttribute_CoinGainRatio(DsCharacter pCharacter)
        {
            var curLv = pCharacter.GetRebirthLevel();
            var rebornData = DsDataTable.GetLevelUpRebornDataTable(curLv);
            if (rebornData == null)
                return 0;

            return rebornData.m_fCoinGainRatio;
        }

        /// <summary>
        /// Computes m_CoinValue + m_CoinNorm * floor^m_CoinQuot * (0.8 + 0.2 * (floor / 30)),
        /// rounds it, then scales by the percentage bonus and by 1.5, truncating after each step.
        /// Because floor / 30 is integer division, the multiplier steps every 30 floors: floor 29
        /// gives 0.8, 30 gives 1.0 and 65 gives 1.2.
        /// </summary>
        private double GetRebirthCoinReward(int curFloor, double gainRate_Coin)
        {
            var dt = DsDataTable.GetMapFactorDataTable();

            float baseMultiplier = 0.8f;
            float multiplierStep = 0.2f;

            var powCoin = Mathf.Pow(curFloor, (float)dt.m_CoinQuot);
            var extraCoin = curFloor / 30;

            double rawCoin = (float)(dt.m_CoinValue + dt.m_CoinNorm * powCoin * (baseMultiplier + multiplierStep * extraCoin));
            var addValue = Mathf.Round((float)rawCoin);
            // gainRate_Coin is a percentage, so 10 scales by 1.1. For example, a rounded 200
            // becomes 220 and then 330 after the 1.5 factor.
            int resultCoin = (int)(addValue * (1 + gainRate_Coin * 0.01f));
            resultCoin = (int)(resultCoin * 1.5f);

            return resultCoin;
        }

        /// <summary>
        /// Selects a character and, on success, rebuilds the client state from the reply. That
        /// includes lobby info, player info for the attr class, dungeon levels from the local
        /// account, missions, skills, potions, shop, pets and slots, mailbox flags, dungeon entry
        /// data, heartbeat, PVP tickets and tutorials. It ends by resetting the scene stack to
        /// MyLobby and switching the main flow.
        /// </summary>
        public void SendSelectCharacterReq(long nUniqueIndex)
        {
            SelectCharacterReq pRequest = new SelectCharacterReq();
            SelectCharacterRepl pRepl = null;

            pRequest.character_uid = nUniqueIndex;

            pRepl = OnSelectCharacter(pRequest);

            string content = string.Empty;
            switch (pRepl.error_code)
            {
                case ErrorCode.ERROR_NONE:
                    {
                        NetworkManager.instance.networkSender.m_bSendStopCoroutineMsg = false;

                        CharacterLobbyInfo character = new CharacterLobbyInfo();
                        character.Initialize((syraVex.JalvaLor.CharacterInfo)pRepl.select_character);
                        // The lobby info must be inserted before SetCurrentPlayingCharacterInfo,
                        // which reads the same index.
                        UserManager.instance.InsertCharacterLobbyInfo(UserManager.instance.m_CurPlayingCharIdx, character);
                        UserManager.instance.SetCurrentPlayingCharacterInfo(UserManager.instance.m_CurPlayingCharIdx);

                        PlayerManager.instance.InitPlayerInfoData((int)pRepl.select_character.attrclass);

                        var account = m_kSchema.Account_Fetch();
                        var pCharacter = (DsCharacter)null;
                        var characters = account.FetchCharacters();

                        // Takes the first local character whose attr class equals the selected
                        // character's uid; the loop stops at that match.
                        foreach (var candidate in characters)
                        {
                            if (candidate.Value.GetAttrClass() == pRepl.select_character.uid)
                            {
                                characters.TryGetValue(candidate.Key, out pCharacter);
                                break;
                            }
                        }
                        
                        UserManager.instance.m_CharacterInfos[UserManager.instance.m_CurPlayingCharIdx].playerInfo.m_EnchantDGLevel = pCharacter.GetEnchantDG_Level();
                        UserManager.instance.m_CharacterInfos[UserManager.instance.m_CurPlayingCharIdx].playerInfo.m_RebirthDGLevel = pCharacter.GetRebirthDG_Level();

                        // Both branches load the player info; a character change also calls
                        // SetCharacterChangeDatas first.
                        if (MyLobbyManager.instance.m_bChangeChar == false)
                        {
                            PlayerManager.instance.LoadPlayerInfo(UserManager.instance.m_CurPlayingCharInfo.playerInfo);
                        }
                        else
                        {
                            InGameManager.instance.SetCharacterChangeDatas();
                            PlayerManager.instance.LoadPlayerInfo(UserManager.instance.m_CurPlayingCharInfo.playerInfo);
                        }

                        // Attendance and hot-time data are applied only when the reply includes
                        // them.
                        if (pRepl.attend_infos != null)
                        {
                            UserManager.instance.SetAttendInfos(pRepl.attend_infos);
                        }

                        if (pRepl.hottime_info != null)
                        {
                            PlayerManager.instance.SetHotTime(pRepl.hottime_info);
                        }

                        MissionManager.instance.LoadMission(pRepl.missions);
                        SkillDataManager.instance.SetMySkillInfo(pRepl.skills);
                        PlayerManager.instance.SetMyPotion(pRepl.potions);
                        PlayerManager.instance.SetMyShop(pRepl.myshop);
                        PlayerManager.instance.SetMyPets(pRepl.mypets);

                        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX];

                        NpcManager.instance.SummonSlotGroupInit(playerInfo.m_SummonSlotGroup);
                        NpcManager.instance.SetPetSlotInfo(pRepl.pet_slot_infos);

                        PlayerManager.instance.SetMyShopPurchasedTime(pRepl.purchased_shop_timeinfo);
                        FixedPriceManager.Instance.RegistShopPurchasedList(pRepl.purchased_shop_timeinfo);

                        PlayerManager.instance.SetMyTotalSkillPoint(pRepl.my_total_skillpoint);

                        InGameManager.instance.m_MailBoxTapNew[0] = pRepl.mailbox_tab_new_0;
                        InGameManager.instance.m_MailBoxTapNew[1] = pRepl.mailbox_tab_new_1;
                        InGameManager.instance.m_MailBoxTapNew[2] = pRepl.mailbox_tab_new_2;

                        if (pRepl.can_enter_rebirth_dungeonSpecified)
                        {
                            InGameManager.instance.m_bEnterRebirthDGFree = pRepl.can_enter_rebirth_dungeon;
                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].hasEnteredRebirthDG = pRepl.can_enter_rebirth_dungeon;
                        }

                        if (pRepl.enter_count_rebirth_dgSpecified)
                        {
                            InGameManager.instance.m_EnterCount_RebirthDG = (uint)pRepl.enter_count_rebirth_dg;
                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].enterCountRebirthDG = (int)pRepl.enter_count_rebirth_dg;
                        }

                        if (pRepl.can_enter_enchant_dungeonSpecified)
                        {
                            InGameManager.instance.m_bEnterEnchantDGFree = pRepl.can_enter_enchant_dungeon;
                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].hasEnteredEnchantDG = pRepl.can_enter_enchant_dungeon;
                        }

                        if (pRepl.enter_count_enchant_dgSpecified)
                        {
                            InGameManager.instance.m_EnterCount_EnchantDG = (uint)pRepl.enter_count_enchant_dg;
                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].enterCountEnchantDG = (int)pRepl.enter_count_enchant_dg;
                        }

                        MainManager.instance.m_bCheckSimul = true;
                        TitleManager.instance.m_bFromTitle = true;

                        // Player data is stored locally only after the reply's values have been
                        // loaded into the player info above.
                        LocalDBManager.instance.PutCharacterData(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX]);
                        UserManager.instance.InsertGoods(RewardType.CASH, pRepl.remain_cash);

                        InGameItemManager.instance.m_bUseUniqueIDCount = false;
                        InventoryManager.instance.CleanNewItemPool();
                        UserManager.instance.m_CurPlayingCharInfo.SetPurchaseShopItemInfo();

                        // Heartbeat sending starts only on a fresh selection. The change flag is
                        // read before it is cleared below.
                        if (!MyLobbyManager.instance.m_bChangeChar)
                        {
                            UserManager.instance.BeginSendingHeartBeat();
                        }
                        InGameManager.instance.BeginCheck4v4PvpTicketTime();

                        RaidManager.instance.Initialize();

                        // Cleared only after every check that reads it in this method.
                        MyLobbyManager.instance.m_bChangeChar = false;

                        if (pRepl.remain_pvp_ticket_countSpecified)
                        {
                            PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].pvpTicket = (int)pRepl.remain_pvp_ticket_count;
                        }

                        // Ticket charging starts only when the count is below the maximum from PVP
                        // table row 0. The finish time is taken from the reply.
                        int pvpTicketMaximum = CExcelData_PVP_DATA.instance.PVP_DATABASE_GetPVP_TICKET_MAX(0);
                        if (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].pvpTicket < pvpTicketMaximum)
                        {
                            PlayerManager.instance.m_bStartPvpTicketCharge = true;
                            PlayerManager.instance.m_FinishPvpTicketChargeTime = pRepl.pvp_ticket_charge_finish_time;
                        }

                        if (pRepl.is_new_daySpecified)
                        {
                            MissionManager.instance.m_bResetDailyMission = pRepl.is_new_day;
                        }

                        NpcManager.instance.SetDungeonBossInfos(pRepl.select_character);

                        // The scene history is replaced by a stack holding only MyLobby.
                        var LoginedStates = new Stack<SceneManager.eSCENE_STATE>();
                        LoginedStates.Push(SceneManager.eSCENE_STATE.MyLobby);
                        SceneManager.instance.ResetSceneStack(LoginedStates);

                        TutorialManager.instance.SetSkipMyTutorial(pRepl.tutorial_is_complete);
                        TutorialManager.instance.Check_LoginCompleteTutorial(pRepl.tutorials);

                        // The main flow switches last, after all character state has been loaded.
                        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);

                        Debug.Log("ReceiveSelectCharacterRepl() blame_messages.ErrorCode.ERROR_NONE");
                        break;
                    }
                default:
                    {
                        content = CDataManager.m_LocalText["wrong_request"] + "\n" + pRepl.error_code;
                        Debug.Log("ReceiveSelectCharacterRepl() " + content);

                        PopupManager.instance.ShowPopupOneButton(content, CDataManager.m_LocalText["ok"], null, false);
                        break;
                    }
            }
        }
    }
}
