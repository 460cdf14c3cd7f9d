/*
 * Runs game requests locally in place of a server. Each public Send method builds a request
 * message, passes it to a private On handler in the same class, and turns the returned error code
 * into manager updates or a popup. The handlers read and change the account and current character
 * fetched from m_kSchema, look up rows in DsDataTable, and deliver rewards as mails numbered by a
 * rising mailbox order; the reward and dungeon-clear paths then persist the account through
 * LocalDBManager.SaveAccount. Attendance checking compares calendar days of Unix-second timestamps
 * to reset daily counters and reroll missions. The boss dungeon flow is split into an entry step
 * that only validates tickets and a clear step that pays rewards, raises the boss level and
 * deducts the ticket cost.
 */
using blame_messages;
namespace syraVex
{
    using System;
    using System.Collections.Generic;
    using syraVex.JalvaLor;
    using UnityEngine;
    public partial class DsLocalMachine : NetworkSender
    {
        /// <summary>
        /// Creates the schema that every On handler fetches the account from, so the handlers
        /// depend on this constructor having run.
        /// </summary>
        public DsLocalMachine()
        {
            this.m_kSchema = new DsSchema();
        }
        private const int kRandomBoxMaxPercent = 10000;
        private const int kDismantleMaxPercent = 10000;
        private const int CURRENT_SEASON = 2;
        /// <summary>
        /// Source of the account for all local handlers; each handler calls Account_Fetch on it at
        /// the start of the request instead of keeping the account in a field.
        /// </summary>
        protected DsSchema m_kSchema;
        private int m_ResponseValue = -1;
        #region Actions
        /// <summary>
        /// Returns the current local wall-clock time as whole seconds since 1970-01-01 through
        /// ToUnixtime; attendance and mission code store these values as login and reset times.
        /// </summary>
        public static long CurrentTime(int nAddTime = 0)
        {
            return ToUnixtime(DateTime.Now);
        }
        public static long ToUnixtime(DateTime date)
        {
            // Subtracting this unspecified-kind epoch from the date ignores time zones, so the
            // count reflects wall-clock seconds, and Convert.ToInt64 rounds any fractional second
            // to the nearest whole number.
            DateTime epoch = new DateTime(0x7b2, 1, 1, 0, 0, 0, 0);
            TimeSpan span = date - epoch;
            return Convert.ToInt64(span.TotalSeconds);
        }
        /// <summary>
        /// Rebuilds a DateTime from stored seconds. Paired with ToUnixtime, the Year, Month, Day
        /// and DayOfWeek fields come back as the local calendar values, labelled UTC, and these are
        /// the fields the same-day checks compare.
        /// </summary>
        public static DateTime FromUnixTime(long lUnixTime)
        {
            DateTime utc = new DateTime(0x7b2, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return utc.AddSeconds(lUnixTime);
        }
        /// <summary>
        /// Returns a value in the inclusive range from lMin to lMax: 1 and 3 yield 1, 2 or 3,
        /// because Next's upper bound is exclusive and lMax + 1 is passed. Equal bounds return lMin
        /// without creating a generator.
        /// </summary>
        public static int RandomMinMax(int lMin, int lMax)
        {
            if (lMin == lMax)
            {
                return lMin;
            }
            // Each call seeds a fresh System.Random from a new GUID's hash, so calls made in quick
            // succession do not draw their seed from the clock.
            int iSeed = Guid.NewGuid().GetHashCode();
            System.Random gRandom = new System.Random(iSeed);
            return gRandom.Next(lMin, lMax + 1);
        }
        /// <summary>
        /// Returns a non-negative int from a freshly seeded generator; CheckInitMission reduces it
        /// with % to pick list positions.
        /// </summary>
        public static int rand()
        {
            int iSeed = Guid.NewGuid().GetHashCode();
            System.Random gRandom = new System.Random(iSeed);
            return gRandom.Next();
        }

        /// <summary>
        /// Returns true only when the list is non-empty and holds no element equal to _CheckIndex:
        /// [3, 5] with 4 gives true, with 5 gives false, and an empty list gives false because the
        /// loop never runs.
        /// </summary>
        public bool CompareIndex(List<int> _list, int _CheckIndex)
        {
            bool notInList = false;
            for (int i = 0; i < _list.Count; i++)
            {
                if (_CheckIndex != _list[i])
                    notInList = true;
                else
                {
                    notInList = false;
                    break;
                }
            }
            return notInList; 
        }
        #endregion

        #region CONNECTION

        #region ATTENDANCE

        /// <summary>
        /// Runs the attendance check locally and applies the reply. Attendance state and missions
        /// are loaded before the error code is examined, so they update on every outcome, including
        /// the popup path.
        /// </summary>
        public void SendCheckAttendanceReq()
        {
            CheckAttendanceReq _requset = new CheckAttendanceReq();
            CheckAttendanceRepl _repl = null;
            _repl = this.OnCheckAttendance(_requset);

            UserManager.instance.m_attendState = (eATTEND_STATE)_repl.status;
            MissionManager.instance.LoadMission(_repl.missions);
            MissionManager.instance.SetNewMarkOnEachMission();

            switch (_repl.error_code)
            {
                case ErrorCode.OK:
                    {
                        // A fresh check (OK) opens the attendance scene, passing the stored count
                        // plus one as the day being shown; the cast requires SetSceneState to
                        // return a UI_AttendNew for this state.
                        UI_AttendNew _ref = (UI_AttendNew)SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.AttendNew);
						_ref.Init(_repl.reward_count + 1);
                    }
                    break;
                // OnCheckAttendance returns this code when the stored status is already REWARD on
                // the same day. The stored reward count is then set from the reply: unchanged when
                // the state is DONE, plus one when it is NOT_YET.
                case ErrorCode.NOT_ATTENDANCE_CHECK:
                    {
                        if (UserManager.instance.m_attendState == eATTEND_STATE.DONE)
                        {
                            UserManager.instance.m_CurPlayingCharInfo.attendRewardCount = _repl.reward_count;
                        }
                        else if (UserManager.instance.m_attendState == eATTEND_STATE.NOT_YET)
                        {
                            UserManager.instance.m_CurPlayingCharInfo.attendRewardCount = _repl.reward_count + 1;
                        }
                    }
                    break;
                default:
                    {
                        PopupManager.instance.ShowPopupOneButton(_repl.error_code.ToString(), CDataManager.m_LocalText["ok"], null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Claims the reward for one attendance entry. attendIndex selects the entry in the
        /// account's attend table and is also cast to an event tab when the reward was already
        /// taken.
        /// </summary>
        public void SendAttendanceRewardReq(long attendIndex)
        {
            AttendanceRewardReq req = new AttendanceRewardReq();
            AttendanceRewardRepl repl = null;

            req.attend_index = attendIndex;
            repl = OnAttendanceReward(req);

            switch (repl.error_code)
            {
                case ErrorCode.OK:
                    {
                        // On success the reply carries the updated attend entry and all three
                        // mailbox tab flags, which are copied into InGameManager before the mail
                        // menu refreshes its new mark.
                        if (null != repl.attend_info) { UserManager.instance.SetAttendRewardInfo(repl.attend_info); }
						InGameManager.instance.m_MailBoxTapNew [0] = repl.mailbox_tab_new_0;
						InGameManager.instance.m_MailBoxTapNew [1] = repl.mailbox_tab_new_1;
						InGameManager.instance.m_MailBoxTapNew [2] = repl.mailbox_tab_new_2;
                        InGameManager.instance.m_uiIngameMenu.Set_isNewMark_Mail();
                    }
                    break;
                // OnAttendanceReward returns this code when the entry's status is already REWARD,
                // so the UI marks that tab as received and tells the player.
                case ErrorCode.ATTENDANCE_INDEX_INVALID:
                    {
                        InGameManager.instance.m_uiEvent.ConfirmAttendReward((eEVENTTAB_TYPE)attendIndex);

                        string _warnings = CDataManager.m_LocalText["already_have_received_reward"];
                        PopupManager.instance.ShowPopupOneButton(_warnings, CDataManager.m_LocalText["ok"], null);
                    }
                    break;
                // NOT_FIND_ITEM comes from a missing reward row for the next day, and
                // ATTENDANCE_REWARD_TABLE_INVALID from an attend index absent from the account;
                // both show the same generic message.
                case ErrorCode.NOT_FIND_ITEM:
                case ErrorCode.ATTENDANCE_REWARD_TABLE_INVALID:
                    {
                        string _warnings = CDataManager.m_LocalText["wrong_request"];
                        PopupManager.instance.ShowPopupOneButton(_warnings, CDataManager.m_LocalText["ok"], null);
                    }
                    break;
                default:
                    {
                        string _warnings = CDataManager.m_LocalText["wrong_request"] + '\n' + repl.error_code;
                        PopupManager.instance.ShowPopupOneButton(_warnings, CDataManager.m_LocalText["ok"], null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the attendance reply from the stored account. A new calendar day since the last
        /// login resets daily state first. The status then decides between OK and
        /// NOT_ATTENDANCE_CHECK, missions are rerolled if due, and every mission is copied into the
        /// reply.
        /// </summary>
        private CheckAttendanceRepl OnCheckAttendance(CheckAttendanceReq pRequest)
        {
            CheckAttendanceRepl repl = new CheckAttendanceRepl();
            DsAccount acc = m_kSchema.Account_Fetch();
            DsCharacter character = acc.GetCharacter(acc.GetCurrentCharacter());
            Dictionary<MissionType, Dictionary<int, int>> missionMap = new Dictionary<MissionType, Dictionary<int, int>>();
            long curTimer = DsLocalMachine.CurrentTime(0);
            repl.error_code = ErrorCode.OK;

            // When the stored last login falls on another calendar day, the login time is advanced
            // and the status set to NOT_YET before it is read below, so a REWARD left from an
            // earlier day does not block today's check.
            if (CheckAttendance((long)acc.GetLastLoginTime(), curTimer, missionMap))
            {
                acc.SetLastLoginTime(curTimer);
                acc.SetAttendanceStatus((long)AttendanceStatus.NOT_YET);
                Dictionary<int, int> dgTotalTimes = acc.GetDayDungeonCounts();
                // Iterating a copy of the keys lets each value be overwritten without touching the
                // dictionary being enumerated.
                foreach (int key in new List<int>(dgTotalTimes.Keys))
                {
                    dgTotalTimes[key] = 0;
                }
                // PvP and FF daily points and reward steps restart at zero along with the dungeon
                // day counts.
                character.SetPvpDayPoint(0);
                character.SetFFDayPoint(0);
                character.SetPvpDayRewardStep(0);
                character.SetFFDayRewardStep(0);
            }
            int iStatus = (int)acc.GetAttendanceStatus();
            // A REWARD status reaches here only when it was set on the same calendar day; the
            // login time is still refreshed, and the reply reports NOT_ATTENDANCE_CHECK instead of
            // OK.
            if (iStatus == (int)AttendanceStatus.REWARD)
            {
                acc.SetLastLoginTime(curTimer);
                repl.error_code = ErrorCode.NOT_ATTENDANCE_CHECK;
            }
            // Any stored value below REWARD is normalized to NOT_YET, and anything at or above it
            // to REWARD, so the stored status and the reply status agree from here on.
            if (iStatus < (int)AttendanceStatus.REWARD)
            {
                repl.status = AttendanceStatus.NOT_YET;
                acc.SetAttendanceStatus((long)AttendanceStatus.NOT_YET);
            }
            else
            {
                repl.status = AttendanceStatus.REWARD;
                acc.SetAttendanceStatus((long)AttendanceStatus.REWARD);
            }
            // Mission reroll runs after the attendance bookkeeping, so the missions copied below
            // already reflect a new day.
            CheckInitMission(character);

            Dictionary<int, DsMission> missions = character.FetchMissions();
            foreach (int key in missions.Keys)
            {
                DsMission pMission;
                missions.TryGetValue(key, out pMission);
                // Keys are split by last digit: a key ending in 5, such as 35, goes to the bingo
                // list, while any other, such as 31, goes to the regular mission list.
                if (5 != key % 10)
                {
                    MissionInfo info = repl.add_missions();
                    MakeMissionInfo(key, info, pMission);
                }
                else
                {
                    BingoMissionInfo binfo = repl.add_bingomissions();
                    MakeBingoMissionInfo(key, binfo, pMission);
                }
            }
            // The count is read from the account after all updates; SendCheckAttendanceReq adds
            // one when showing the attendance screen.
            repl.reward_count = acc.GetAttendanceCount();

            return repl;
        }

        /// <summary>
        /// Returns false when both Unix times fall on the same Year, Month and Day, leaving
        /// MissionMap untouched; otherwise it writes a WEEK_BOSS entry and returns true. lTimer is
        /// the last login and lLocalTimer the current time.
        /// </summary>
        public bool CheckAttendance(long lTimer, long lLocalTimer, Dictionary<MissionType, Dictionary<int, int>> MissionMap)
        {
            DateTime cur = FromUnixTime(lLocalTimer);
            DateTime last = FromUnixTime(lTimer);

            if ((cur.Year == last.Year) && (cur.Month == last.Month) && (cur.Day == last.Day))
            {
                return false;
            }
            // The WEEK_BOSS flag at key 0 becomes 1 when the current weekday is exactly the one
            // before the last login's weekday: last Wednesday and now Tuesday gives 1. Last
            // Wednesday and now Thursday falls to the final else and stores 0, as do two different
            // dates on the same weekday.
            if (last.DayOfWeek == DayOfWeek.Sunday  && cur.DayOfWeek == DayOfWeek.Saturday)
            {                
                Dictionary<int, int> weekMission = new Dictionary<int, int>();
                weekMission[0] = 1;
                MissionMap[MissionType.WEEK_BOSS] = weekMission;
            }
            else if (last.DayOfWeek == DayOfWeek.Monday && cur.DayOfWeek == DayOfWeek.Sunday)
            {
                Dictionary<int, int> weekMission = new Dictionary<int, int>();
                weekMission[0] = 1;
                MissionMap[MissionType.WEEK_BOSS] = weekMission;
            }
            else if (last.DayOfWeek == DayOfWeek.Tuesday && cur.DayOfWeek == DayOfWeek.Monday)
            {
                Dictionary<int, int> weekMission = new Dictionary<int, int>();
                weekMission[0] = 1;
                MissionMap[MissionType.WEEK_BOSS] = weekMission;
            }
            else if (last.DayOfWeek == DayOfWeek.Wednesday && cur.DayOfWeek == DayOfWeek.Tuesday)
            {
                Dictionary<int, int> weekMission = new Dictionary<int, int>();
                weekMission[0] = 1;
                MissionMap[MissionType.WEEK_BOSS] = weekMission;
            }
            else if (last.DayOfWeek == DayOfWeek.Thursday && cur.DayOfWeek == DayOfWeek.Wednesday)
            {
                Dictionary<int, int> weekMission = new Dictionary<int, int>();
                weekMission[0] = 1;
                MissionMap[MissionType.WEEK_BOSS] = weekMission;
            }
            else if (last.DayOfWeek == DayOfWeek.Friday && cur.DayOfWeek == DayOfWeek.Thursday)
            {
                Dictionary<int, int> weekMission = new Dictionary<int, int>();
                weekMission[0] = 1;
                MissionMap[MissionType.WEEK_BOSS] = weekMission;
            }
            else if (last.DayOfWeek == DayOfWeek.Saturday && cur.DayOfWeek == DayOfWeek.Friday)
            {
                Dictionary<int, int> weekMission = new Dictionary<int, int>();
                weekMission[0] = 1;
                MissionMap[MissionType.WEEK_BOSS] = weekMission;
            }
            else
            {
                Dictionary<int, int> weekMission = new Dictionary<int, int>();
                weekMission[0] = 0;
                MissionMap[MissionType.WEEK_BOSS] = weekMission;
            }
            return true;
        }

        /// <summary>
        /// Rerolls the character's regular missions at most once per calendar day, judged by the
        /// stored mission reset time rather than the login time.
        /// </summary>
        private void CheckInitMission(DsCharacter pCharacter)
        {
            long lLastTime = pCharacter.GetMissionResetTime();
            DateTime dLastlogin = DsLocalMachine.FromUnixTime(lLastTime);
            long lCurTime = DsLocalMachine.CurrentTime(0);
            DateTime dCurTime = DsLocalMachine.FromUnixTime(lCurTime);
            if ((dLastlogin.Year == dCurTime.Year) && (dLastlogin.Month == dCurTime.Month) && (dLastlogin.Day == dCurTime.Day))
            {
                return;
            }
            Dictionary<int, DsMission> missions = pCharacter.FetchMissions();
            // Hour is never negative, so this block runs on every day change that passes the check
            // above.
            if (dCurTime.Hour >= 0)
            {
                // Keys whose last digit is 1, such as 21, are removed; iterating a copy of the
                // keys lets the removal happen without breaking the loop.
                foreach (int key in new List<int>(missions.Keys))
                {
                    DsMission pMission;
                    missions.TryGetValue(key, out pMission);
                    if (1 == key % 10)
                    {
                        missions.Remove(key);
                    }
                }
                Dictionary<int, DsMission> pMissions = pCharacter.FetchMissions();
                List<int> missionArray = DsDataTable.GetDayMissionVec();
                // Four picks are drawn without repeats from the day mission list, so it must hold
                // at least four entries; an emptied list would make the modulo divide by zero.
                for (int i = 0; i < 4; ++i)
                {
                    int iIndex = rand() % missionArray.Count;
                    int iFinalIndex = missionArray[iIndex];
                    // Each list value packs a mission key and a step: 1203 gives key 12 and step
                    // 3. A new mission with count 0 and no reward replaces any existing one under
                    // that key.
                    int iTypeIndex = iFinalIndex / 100;
                    int iStep = iFinalIndex % 100;
                    DsMission pMission = DsMission.Create();
                    pMission.SetStep(iStep);
                    pMission.SetCount(0);
                    pMission.SetIsReward(false);
                    if (!pMissions.ContainsKey(iTypeIndex))
                    {
                        pMissions.Add(iTypeIndex, pMission);
                    }
                    else
                    {
                        pMissions[iTypeIndex] = pMission;
                    }
                    // Moving the enumerator iIndex + 1 times lands on the element at iIndex.
                    // List.Remove then deletes the first element equal to that value, shrinking
                    // the pool for the next pick.
                    IEnumerator<int> em = missionArray.GetEnumerator();
                    for (int x = 0; x <= iIndex; ++x)
                    { em.MoveNext(); }
                    missionArray.Remove(em.Current);
                }
                // Stamping the reset time makes later calls on the same day return early.
                pCharacter.SetMissionResetTime(lCurTime);
            }

        }

        /// <summary>
        /// Fills a bingo entry for the reply. The reported index is the mission key times 100 plus
        /// 1, so key 35 becomes 3501, and number carries the mission's step.
        /// </summary>
        private void MakeBingoMissionInfo(int lIndex, BingoMissionInfo pBingoMissionInfo, DsMission pMission)
        {
            int iMissionIndex = lIndex * 100 + 1;
            pBingoMissionInfo.number = pMission.GetStep();
            pBingoMissionInfo.index = iMissionIndex;
            pBingoMissionInfo.count = pMission.GetCount();
            pBingoMissionInfo.is_reward = pMission.GetIsReward();
        }

        /// <summary>
        /// Checks run in order, and each failure returns before anything changes: the attend index
        /// must exist in the account, and its entry must not already be REWARD. The status, receive
        /// time and reply are filled, and the account saved, only after mail delivery.
        /// </summary>
        private AttendanceRewardRepl OnAttendanceReward(AttendanceRewardReq pRequest)
        {
            AttendanceRewardRepl repl = new AttendanceRewardRepl();
            DsAccount acc = m_kSchema.Account_Fetch();
            DsCharacter character = acc.GetCharacter(acc.GetCurrentCharacter());
            Dictionary<int, DsMailABox> mailAboxes = acc.FetchMailABoxes();
            Dictionary<int, DsAttend> attendance = acc.FetchAttends();
            AttendanceRewardReq req = pRequest;
            int attendIndex = (int)req.attend_index;

            if (false == attendance.ContainsKey(attendIndex))
            {
                repl.error_code = ErrorCode.ATTENDANCE_REWARD_TABLE_INVALID;
                return repl;
            }

            int iMailBoxIndex = 0;
            int itemIndex = 0;
            int itemQty = 0;
            string subject = string.Empty;
            MailBoxOwn boxowner = MailBoxOwn.ACCOUNT;

            DsAttend pAttend;
            attendance.TryGetValue(attendIndex, out pAttend);
            if (pAttend.GetStatus() == (long)AttendanceStatus.REWARD)
            {
                repl.error_code = ErrorCode.ATTENDANCE_INDEX_INVALID;
                return repl;
            }
            // The mail subject depends on the attendance type; any other type leaves it empty.
            if (pAttend.GetType() == (long)AttendanceType.SEVEN_DAYS)
            {
                subject = "7일 출석보상";
            }
            else if (pAttend.GetType() == (long)AttendanceType.DAILY)
            {
                subject = "일일 출석보상";
            }
            // Warriors and wizards get class-owned mail; any other class keeps the account-wide
            // owner.
            if (character.GetAttrClass() == (long)CharacterClass.WARRIOR)
            {
                boxowner = MailBoxOwn.CLASS_1;
            }
            else if (character.GetAttrClass() == (long)CharacterClass.WIZARD)
            {
                boxowner = MailBoxOwn.CLASS_2;
            }

            // The reward row is keyed by the attend index and the next day number: an entry with a
            // day count of 2 looks up the row for day 3.
            int uiKey = pAttend.GetDayCount() + 1;
            DsDataTable.AttendRewardTable pAttendRewardTable = DsDataTable.GetAttendRewardTable(DsDataTable.CalcDoubleKeyDataIndex(attendIndex, uiKey));
            if (pAttendRewardTable == null)
            {
                repl.error_code = ErrorCode.NOT_FIND_ITEM;
                return repl;
            }

            // Reward types 0 to 3 and 6 send the row's quantity, while types 4 and 5 send the
            // row's reward index in the same argument. Types 0 to 2 go to MAILBOX_2 and set tab 1,
            // types 3 and 6 go to MAILBOX_3 and set tab 2, and types 4 and 5 go to MAILBOX_1 and
            // set tab 0. Each mail takes the next mailbox order, which is stored back so the
            // following mail gets the next number.
            int iMailingPeriod = GetMailExpiryDate(MailExpiryType.LONG_TERM);
            if (pAttendRewardTable.m_lRewardType == 0)
            {
                itemQty = pAttendRewardTable.m_lRewardQty;
                iMailBoxIndex = acc.GetMailBoxOrder() + 1;
                SendMailToMailBox(mailAboxes, iMailBoxIndex, boxowner, (int)MailBoxType.MAILBOX_2, 0, (int)MailItemType.GOLD_COIN, itemQty, subject, iMailingPeriod);
                acc.SetMailBoxOrder(iMailBoxIndex);
				acc.SetMailBoxTapNew_1(true);
				repl.mailbox_tab_new_1 = true;
            }
            else if (pAttendRewardTable.m_lRewardType == 1)
            {
                itemQty = pAttendRewardTable.m_lRewardQty;
                iMailBoxIndex = acc.GetMailBoxOrder() + 1;
                SendMailToMailBox(mailAboxes, iMailBoxIndex, boxowner, (int)MailBoxType.MAILBOX_2, 0, (int)MailItemType.GEM_COIN, itemQty, subject, iMailingPeriod);
                acc.SetMailBoxOrder(iMailBoxIndex);
				acc.SetMailBoxTapNew_1(true);
				repl.mailbox_tab_new_1 = true;
            }
            else if (pAttendRewardTable.m_lRewardType == 2)
            {
                itemQty = pAttendRewardTable.m_lRewardQty;
                iMailBoxIndex = acc.GetMailBoxOrder() + 1;
                SendMailToMailBox(mailAboxes, iMailBoxIndex, boxowner, (int)MailBoxType.MAILBOX_2, 0, (int)MailItemType.PVP_POINT, itemQty, subject, iMailingPeriod);
                acc.SetMailBoxOrder(iMailBoxIndex);
				acc.SetMailBoxTapNew_1(true);
				repl.mailbox_tab_new_1 = true;
            }
            else if (pAttendRewardTable.m_lRewardType == 3)
            {
                itemQty = pAttendRewardTable.m_lRewardQty;
                iMailBoxIndex = acc.GetMailBoxOrder() + 1;
                SendMailToMailBox(mailAboxes, iMailBoxIndex, boxowner, (int)MailBoxType.MAILBOX_3, 0, (int)MailItemType.TICKET_DG_EXP, itemQty, subject, iMailingPeriod);
                acc.SetMailBoxOrder(iMailBoxIndex);
				acc.SetMailBoxTapNew_2(true);
				repl.mailbox_tab_new_2 = true;
            }
            else if (pAttendRewardTable.m_lRewardType == 4)
            {
                itemIndex = pAttendRewardTable.m_lRewardIndex;
                iMailBoxIndex = acc.GetMailBoxOrder() + 1;
                SendMailToMailBox(mailAboxes, iMailBoxIndex, boxowner, (int)MailBoxType.MAILBOX_1, 0, (int)MailItemType.SUMMON_HERO_ITEM_OF_D, itemIndex, subject, iMailingPeriod);
                acc.SetMailBoxOrder(iMailBoxIndex);
				acc.SetMailBoxTapNew_0(true);
				repl.mailbox_tab_new_0 = true;
            }
            else if (pAttendRewardTable.m_lRewardType == 5)
            {
                itemIndex = pAttendRewardTable.m_lRewardIndex;
                iMailBoxIndex = acc.GetMailBoxOrder() + 1;
                SendMailToMailBox(mailAboxes, iMailBoxIndex, boxowner, (int)MailBoxType.MAILBOX_1, 0, (int)MailItemType.SUMMON_HERO_ITEM_OF_C, itemIndex, subject, iMailingPeriod);
                acc.SetMailBoxOrder(iMailBoxIndex);
				acc.SetMailBoxTapNew_0(true);
				repl.mailbox_tab_new_0 = true;
            }
            else if (pAttendRewardTable.m_lRewardType == 6)
            {
                itemQty = pAttendRewardTable.m_lRewardQty;
                iMailBoxIndex = acc.GetMailBoxOrder() + 1;
                SendMailToMailBox(mailAboxes, iMailBoxIndex, boxowner, (int)MailBoxType.MAILBOX_3, 0, (int)MailItemType.TICKET_FF, itemQty, subject, iMailingPeriod);
                acc.SetMailBoxOrder(iMailBoxIndex);
				acc.SetMailBoxTapNew_2(true);
				repl.mailbox_tab_new_2 = true;
            }

            // A reward type outside 0 to 6 sends no mail but still reaches this point, so the
            // entry is marked REWARD either way; the receive time is narrowed to int.
            pAttend.SetStatus((int)AttendanceStatus.REWARD);
            pAttend.SetRewardReceiveTime((int)DsLocalMachine.CurrentTime(0));
            AttendInfo info = repl.mutable_attend_info();
            this.MakeAttendInfo(info, attendIndex, pAttend);

            repl.error_code = ErrorCode.OK;
            // Saving happens only on this path; the early returns above change nothing in the
            // account.
            LocalDBManager.instance.SaveAccount(acc);
            return repl;
        }

		#endregion

		// dungeon
		#region DUNGEON REQUEST

		public void SendEnterBossDungeon (int bossLv)
		{
			// Asks the local handler whether the boss at bossLv can be entered. Only a table and
			// ticket check happens here, and no tickets are spent until the clear step.
			EnterBossDungeonReq _req = new EnterBossDungeonReq ();
            EnterBossDungeonRepl _repl = null;

			_req.boss_level = bossLv;
            _repl = OnEnterBossDungeon(_req);

			switch(_repl.error_code)
			{
			case ErrorCode.OK:
				// In chapter mode the boss HP display stops updating. The camera then locks onto a
				// target and the move to the boss dungeon begins; 20001 matches the dungeon index
				// hard-coded in both boss handlers.
				if (SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_CHAPTER) {
					InGameManager.instance.m_uiBossHP.SetUpdateFlag (false);
				}
				InGameManager.instance.m_MainCam.ChangeCameraMode (CameraManager.CAMERA_VIEW.eTARGETLOCK);
				InGameManager.instance.m_MainCam.ChangeTargetLookViewMode ();
				InGameManager.instance.m_fadeOutStep = 0;
				InGameManager.instance.SetMoveToDungeons (SceneManager.eGAMEMODE.eMODE_BOSS, RaidManager.SelectedMode.BOSSDG, 20001);
				break;
			case ErrorCode.NOT_ENOUGH_TICKET:
				{
					string _warnings = CDataManager.m_LocalText ["not_enough_ticket"];
					PopupManager.instance.ShowPopupOneButton (_warnings, CDataManager.m_LocalText ["ok"], null);
				}
				break;
			default:
				{
					string _warnings = CDataManager.m_LocalText ["wrong_request"] + '\n' + _repl.error_code;
					PopupManager.instance.ShowPopupOneButton (_warnings, CDataManager.m_LocalText ["ok"], null);
				}
				break;
			}
		}

		/// <summary>
		/// Reports a cleared boss dungeon: dungeonIndex selects the boss whose level may rise, and
		/// bossLv picks the reward row.
		/// </summary>
		public void SendClearBossDungeon(int dungeonIndex, int bossLv)
		{
			ClearBossDungeonReq _req = new ClearBossDungeonReq();
            ClearBossDungeonRepl _repl = null;

			_req.dungopn_index = dungeonIndex;
			_req.boss_level = bossLv;
            _repl = OnClearBossDungeon(_req);

			switch(_repl.error_code)
			{
			case ErrorCode.OK:
				{
					// The ticket total is applied only when the reply flags it as set. Reward
					// results, boss info and mailbox tab flags are applied on every success.
					if(_repl.remain_ticketSpecified)
					{
						PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].InsertTicketBossDG(_repl.remain_ticket);
					}
					InGameManager.instance.m_uiBossDGHP.SetHidePausePopup();
					InGameManager.instance.m_uiBossDGResult.SetResultInfo(_repl.reward_infos);
					InGameManager.instance.m_uiBossDGResult.SetActiveGameObject(true);
					NpcManager.instance.RefreshDungeonBossInfo(_repl.boss_dungeon_info);
					InGameManager.instance.m_MailBoxTapNew [0] = _repl.mailbox_tab_new_0;
					InGameManager.instance.m_MailBoxTapNew [1] = _repl.mailbox_tab_new_1;
					InGameManager.instance.m_MailBoxTapNew [2] = _repl.mailbox_tab_new_2;
				}
				break;
			default:
				{
					string _warnings = CDataManager.m_LocalText["wrong_request"] + '\n' + _repl.error_code;
					PopupManager.instance.ShowPopupOneButton(_warnings, CDataManager.m_LocalText["ok"], null);
				}
				break;
			}
		}

		/// <summary>
		/// Validates entry without changing any state: the row for dungeon 20001 at bossLV must
		/// exist, and the character's boss tickets must cover its entry price. With 3 tickets and a
		/// price of 5 the difference is -2 and the request fails; an exact match is allowed.
		/// </summary>
		private EnterBossDungeonRepl OnEnterBossDungeon(EnterBossDungeonReq pRequest)
		{
			EnterBossDungeonRepl repl = new EnterBossDungeonRepl();

			DsAccount acc = m_kSchema.Account_Fetch();
            DsCharacter character = acc.GetCharacter(acc.GetCurrentCharacter());

			Dictionary<int, DsDungeonBoss> bosses = character.FetchDungeonBosses();

			EnterBossDungeonReq req = pRequest;
			int bossLV = req.boss_level;
			int dungeonIndex = 20001;

			DsDataTable.MapBossInfoTable info = DsDataTable.GetMapBossInfoTable(DsDataTable.CalcDoubleKeyDataIndex(dungeonIndex, bossLV));
			if( null == info)
			{
				repl.error_code = ErrorCode.BOSS_DUNGEON_INDEX_INVALID;
				return repl;
			}

			double eTicketPrice = info.m_EnterTicketValue;

			double beforeTicket = character.GetTicketBossDungeon();
			if(beforeTicket - eTicketPrice < 0f)
			{
				repl.error_code = ErrorCode.NOT_ENOUGH_TICKET;
				return repl;
			}
			repl.error_code = ErrorCode.OK;

			return repl;
		}

		/// <summary>
		/// Pays out a boss clear. It rolls each reward row into mail, raises the matching boss's
		/// level when the cleared level is its current one, deducts the entry price from the boss
		/// tickets and saves the account. The reward row always comes from dungeon 20001, while the
		/// request's dungeon index is used only to find the boss entry.
		/// </summary>
		private ClearBossDungeonRepl OnClearBossDungeon(ClearBossDungeonReq pRequest)
		{
			ClearBossDungeonRepl repl = new ClearBossDungeonRepl();

			DsAccount acc = m_kSchema.Account_Fetch();
            DsCharacter character = acc.GetCharacter(acc.GetCurrentCharacter());

			Dictionary<int, DsMailABox> mailAboxes = acc.FetchMailABoxes();
            Dictionary<int, DsDungeonBoss> bosses = character.FetchDungeonBosses();

			ClearBossDungeonReq req = pRequest;
			int dungeonIndex = req.dungopn_index;
			int bossLV = req.boss_level;
			int dungeonLV = 20001;
			double beforeTicket = character.GetTicketBossDungeon();

			MailBoxOwn boxowner = MailBoxOwn.ACCOUNT;
			if(character.GetAttrClass() == (long)CharacterClass.WARRIOR)
			{
				boxowner = MailBoxOwn.CLASS_1;
			}
			else if(character.GetAttrClass() == (long)CharacterClass.WIZARD)
			{
				boxowner = MailBoxOwn.CLASS_2;
			}

			DsDataTable.MapBossInfoTable info = DsDataTable.GetMapBossInfoTable(DsDataTable.CalcDoubleKeyDataIndex(dungeonLV, bossLV));
			if( null == info)
			{
				repl.error_code = ErrorCode.BOSS_DUNGEON_INDEX_INVALID;
				return repl;
			}

			double eTicketPrice = info.m_EnterTicketValue;
			List<DsDataTable.RewardInfo> rewards = info.m_RewardInfo;
			int iItemIndex = 0;
			int iMinRange = 0;
			int iMaxRange = 0;
			RewardType rewardType = RewardType.GOLD;
			int randomX = 0;
			int iMailBoxIndex = 0;
			int iMailingPeriod = GetMailExpiryDate(MailExpiryType.LONG_TERM);
			string MailingText = "BOSS DUNGEON 보상";

			// Rows are handled by position: row 0 sends one item mail carrying the rolled count,
			// row 1 one ticket mail with the rolled amount, and row 2 a separate mail per rolled
			// unit, each carrying the item index; later rows send no mail. Each row's amount is
			// rolled inclusively between its randMin and randMax.
			for(int i = 0; i < rewards.Count; ++i)
			{
				iItemIndex = rewards[i].index;
				iMinRange = rewards[i].randMin;
				iMaxRange = rewards[i].randMax;
				randomX = RandomMinMax(iMinRange, iMaxRange);
				switch(i)
				{
				case 0:
					iMailBoxIndex = acc.GetMailBoxOrder() + 1;
					rewardType = RewardType.BLESSING_CORE;
					SendItemMailToMailBox(mailAboxes, iMailBoxIndex, boxowner, (int)MailBoxType.MAILBOX_3, (int)SubjectType.BOSS_DUNGEON, (int)rewardType, iItemIndex, randomX, MailingText, iMailingPeriod);
					acc.SetMailBoxOrder(iMailBoxIndex);
					break;
				case 1:
					iMailBoxIndex = acc.GetMailBoxOrder() + 1;
					rewardType = RewardType.TICKET_FF;
					SendMailToMailBox(mailAboxes, iMailBoxIndex, boxowner, (int)MailBoxType.MAILBOX_3, (int)SubjectType.BOSS_DUNGEON, (int)rewardType, randomX, MailingText, iMailingPeriod);
					acc.SetMailBoxOrder(iMailBoxIndex);
					break;
				case 2:
					rewardType = RewardType.SUMMON_HERO_ITEM_OF_D;
					// A roll of 0 sends no mail here, while a roll of 3 sends three mails and
					// advances the mailbox order three times.
					for (int x = 0; x < randomX; ++x)
					{
						iMailBoxIndex = acc.GetMailBoxOrder() + 1;
						SendMailToMailBox (mailAboxes, iMailBoxIndex, boxowner, (int)MailBoxType.MAILBOX_1, (int)SubjectType.BOSS_DUNGEON,
							(int)rewardType, iItemIndex, MailingText, iMailingPeriod);
						acc.SetMailBoxOrder (iMailBoxIndex);
					}
					break;
				}
				// Tabs 0 and 2 are marked new on every row, and tab 1 echoes the stored flag; each
				// row also adds a reply entry with its rolled amount.
				acc.SetMailBoxTapNew_0(true);
				acc.SetMailBoxTapNew_2(true);
				repl.mailbox_tab_new_0 = true;
				repl.mailbox_tab_new_1 = acc.GetMailBoxTapNew_1 ();
				repl.mailbox_tab_new_2 = true;
				DungeonRewardInfo repl_reward = repl.add_reward_infos();
				MakeDungeonRewardInfo(repl_reward, rewardType, iItemIndex, randomX);
			}

			int curLV = 0;
			int chLV = 0;
			foreach(KeyValuePair<int, DsDungeonBoss> bossEntry in bosses)
			{
				DsDungeonBoss boss = bossEntry.Value;
				if(null == boss)
				{
					continue;
				}

				// Only the entry keyed by the request's dungeon index is examined. If the cleared
				// level equals the current one, the level rises by one below 20, so 5 becomes 6
				// and 20 stays 20, and the boss info is added to the reply; clearing a lower level
				// leaves both unchanged.
				if(bossEntry.Key == dungeonIndex)
				{
					curLV = boss.GetLevel();
					chLV = curLV + 1;
					if(bossLV == curLV)
					{
						if(bossLV < 20)
						{
							boss.SetLevel(chLV);
						}
						DungeonBossInfo repl_boss = repl.mutable_boss_dungeon_info();
						MakeDungeonBossInfo(repl_boss, dungeonIndex, boss);
					}
					break;
				}
			}

			// The entry price is taken from the current ticket total, and the reply reports the
			// total read back after the update.
			double afterTicket = character.GetTicketBossDungeon() - eTicketPrice;
			character.SetTicketBossDungeon(afterTicket);
			repl.remain_ticket = character.GetTicketBossDungeon();
			repl.error_code = ErrorCode.OK;
			LocalDBManager.instance.SaveAccount(acc);
			return repl;
		}

		private void MakeDungeonRewardInfo(DungeonRewardInfo info, RewardType rewardType, int index, int count)
		{
			info.reward_type = rewardType;
			info.index = index;
			info.count = count;
		}

		#endregion

		// Item Upgrade
		#region ITEM UPGRADE REQUEST
		public void SendChangeItemSocket(long itemUid, List<int> socketIndex){		
			// Sends a socket change for one item, copying every requested socket index into the
			// request in order, then maps the handler's error code to popups or result UI.
			ChangeItemSocketReq _req = new ChangeItemSocketReq ();
			ChangeItemSocketRepl _repl = null;

			_req.item_uid = itemUid;

			for ( int i = 0; i < socketIndex.Count; i++ ) {
				_req.change_socket_index.Add (socketIndex [i]);
			}

			_repl = OnChangeItemSocket (_req);

			switch (_repl.error_code) 
			{
			case ErrorCode.NOT_ENOUGH_CASH:
				{
					string _warnings = CDataManager.m_LocalText["not_enough_gem"];
					PopupManager.instance.ShowPopupOneButton(_warnings, CDataManager.m_LocalText["ok"], null);
				}
				break;
			case ErrorCode.NOT_FIND_ITEM:
				{
					string _warnings = CDataManager.m_LocalText["not_exist_item"];
					PopupManager.instance.ShowPopupOneButton(_warnings, CDataManager.m_LocalText["ok"], null);
				}
				break;
			case ErrorCode.OK:
				{
					// On success the reply's item is parsed once, and the same data refreshes the
					// inventory entry, the socket view and the result panel before the panel is
					// shown; the cash total is updated only when the reply flags it as set.
					ItemData _data = NetworkManager.instance.ParseItemInfo(_repl.item);
					InGameManager.instance.m_uiInven.m_ChangeItemSocket.ChangeInvenItem(_data);
					InGameManager.instance.m_uiInven.m_ChangeItemSocket.Init_ItemJewelSocketInfo(_data, true);
					InGameManager.instance.m_uiInven.m_ChangeItemSocket.SetChangeResult(_data);
					InGameManager.instance.m_uiInven.m_ChangeItemSocket.SetActiveResultUI(true);
					if(_repl.remain_cashSpecified) { UserManager.instance.InsertGoods(RewardType.CASH, _repl.remain_cash); }
				}
				break;
			case ErrorCode.CHANGE_WARNING_MAXCOUNT:
				{
					string _warnings = CDataManager.m_LocalText["change_warn_maxcount"];
					PopupManager.instance.ShowPopupOneButton(_warnings, CDataManager.m_LocalText["ok"], null);
				}
				break;
			default:
				{
					string _warnings = CDataManager.m_LocalText["wrong_request"] + '\n' + _repl.error_code;
					PopupManager.instance.ShowPopupOneButton(_warnings, CDataManager.m_LocalText["ok"], null);

				}
				break;
			}
		}
		#endregion
		#endregion
    }
}
