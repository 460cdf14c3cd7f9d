/*
 * Holds one account's serializable state: identifiers, market type, the current character string,
 * cash balances, mailbox order and tab flags, attendance values, reward flags, and creation and
 * login times. Most of these sit in private fields behind plain get/set pairs that store values
 * without checks. Characters, day dungeon counts, attendance records and mailboxes live in public
 * dictionaries. The Fetch and Get methods return those dictionaries by reference, so callers edit
 * the account's own collections. SetMailABoxes is the only method that swaps one of those
 * collections for another.
 */
using System.Collections.Generic;
using syraVex;
using System;

namespace syraVex {

	/// <summary>
	/// The attribute covers the whole object graph, private fields and dictionaries included, so a
	/// graph serializer also needs the DsCharacter, DsAttend and DsMailABox values inside the
	/// dictionaries to be serializable.
	/// </summary>
	[System.Serializable]
	public class DsAccount {

		private double col_ObjectId = 0;
		
		private string col__ObjectId_ = string.Empty;
		
		private string col_ID = string.Empty;
		
		private string col_PlatFormID = string.Empty;

		/// <summary>
		/// 마켓 타입(구글인지 아이폰인지)
		/// </summary>
		private string col_MarketType = string.Empty;

        private string col_CurrentCharacter_Character = string.Empty;

		/// <summary>
		/// GetCharacter indexes this dictionary and FetchCharacters returns it, so both routes see
		/// the same live entries.
		/// </summary>
		public Dictionary<string, DsCharacter> m_dicCharacters = new Dictionary<string, DsCharacter>();

		/// <summary>
		/// GetDayDungeonCounts returns this same instance, and the field is public too, so both
		/// routes edit one shared dictionary.
		/// </summary>
		public Dictionary<int, int> m_dicDayDungeonCounts = new Dictionary<int, int>();

		/// <summary>
		/// 현재 유료캐쉬
		/// </summary>
        private long col_Cash = 0;

		/// <summary>
		/// 유료캐쉬
		/// </summary>
        private double col_RealCash = 0;

		/// <summary>
		/// 무료캐쉬
		/// </summary>
        private double col_FreeCash = 0;
		
		private int col_MailBoxOrder = 0;
		
		private bool col_MailBoxTapNew_0 = false;
		
		private bool col_MailBoxTapNew_1 = false;
		
		private bool col_MailBoxTapNew_2 = false;
		
		private double col_LastLoginTime = 0;
		
		private long col_ReceiveAttendRewardTime = 0;
		
		private long col_AttendanceType = 0;
		
		private long col_AttendanceCount = 0;
		
		private long col_AttendanceStatus = 0;

		private bool col_IsAttended = false;

        /// <summary>
        /// 시즌 이벤트를 받았는지.
        /// </summary>
        private bool col_IsSeasonEventReceived = false;

        /// <summary>
        /// 시즌 이벤트를 받았던 시간
        /// </summary>
        private double col_SeasonEventReceivedTime = 0;

        //--- 구매된 스킬 포인트 갯수 누적 필드
        private double col_PurchaseSkillPoint = 0;

        private bool col_Banned = false;

        /// <summary>
        /// 긴급 업데이트 보상이 지급되었는가 여부
        /// </summary>
        private bool col_IsUrgentUpdateReward = false;

        /// <summary>
        /// 등록 보상이 지급되었는가 여부
        /// </summary>
        private bool col_IsRegisterReward = false;

        private string col_UserMail = string.Empty;
		
        private string col__tag = string.Empty;

		private double col_CreatedDate = 0;

		public Dictionary<int, DsAttend> m_dicAttends = new Dictionary<int, DsAttend>();

		/// <summary>
		/// SetMailABoxes can replace this reference and empties the old dictionary. A caller that
		/// cached an earlier FetchMailABoxes result is left holding that emptied dictionary.
		/// </summary>
		public Dictionary<int, DsMailABox> m_dicMailABoxes = new Dictionary<int, DsMailABox>();
		

		/// <summary>
		/// All setup happens in field initializers: a new account has empty dictionaries, empty
		/// strings, zero numbers and false flags.
		/// </summary>
		public DsAccount() {
		}

		/// <summary>
		/// Id and GetObjectId both read the string col__ObjectId_; neither reads the double
		/// col_ObjectId.
		/// </summary>
		public string Id() {
			return this.col__ObjectId_;
		}

		public string GetObjectId() {
			return this.col__ObjectId_;
		}

		public void SetObjectId(string strValue) {
			this.col__ObjectId_ = strValue;
		}

		public string GetID() {
			return this.col_ID;
		}

		public void SetID(string strValue) {
			this.col_ID = strValue;
		}

		public string GetPlatFormID() {
			return this.col_PlatFormID;
		}

		public void SetPlatFormID(string strValue) {
			this.col_PlatFormID = strValue;
		}

		public string GetMarketType() {
			return this.col_MarketType;
		}

		public void SetMarketType(string strValue) {
			this.col_MarketType = strValue;
		}

		public string GetCurrentCharacter() {
			return this.col_CurrentCharacter_Character;
		}

		public void SetCurrentCharacter(string dValue) {
			this.col_CurrentCharacter_Character = dValue;
		}

		public Dictionary<string, DsCharacter> FetchCharacters() {
			return this.m_dicCharacters;
		}

		public long GetCash() {
			return this.col_Cash;
		}

		/// <summary>
		/// The long col_Cash and the double real and free cash fields are set independently, and no
		/// setter recomputes one from another. For example, SetRealCash(100) leaves GetCash
		/// unchanged.
		/// </summary>
		public void SetCash(long lValue) {
			this.col_Cash = lValue;
		}

		public double GetRealCash() {
			return this.col_RealCash;
		}

		public void SetRealCash(double dValue) {
			this.col_RealCash = dValue;
		}

		public double GetFreeCash() {
			return this.col_FreeCash;
		}

		public void SetFreeCash(double dValue) {
			this.col_FreeCash = dValue;
		}

		public int GetMailBoxOrder() {
			return this.col_MailBoxOrder;
		}

		public void SetMailBoxOrder(int nValue) {
			this.col_MailBoxOrder = nValue;
		}

		/// <summary>
		/// The three mailbox tab flags are separate fields, so setting one leaves the other two as
		/// they were.
		/// </summary>
		public bool GetMailBoxTapNew_0() {
			return this.col_MailBoxTapNew_0;
		}

		public void SetMailBoxTapNew_0(bool bValue) {
			this.col_MailBoxTapNew_0 = bValue;
		}

		public bool GetMailBoxTapNew_1() {
			return this.col_MailBoxTapNew_1;
		}

		public void SetMailBoxTapNew_1(bool bValue) {
			this.col_MailBoxTapNew_1 = bValue;
		}

		public bool GetMailBoxTapNew_2() {
			return this.col_MailBoxTapNew_2;
		}

		public void SetMailBoxTapNew_2(bool bValue) {
			this.col_MailBoxTapNew_2 = bValue;
		}

		public double GetLastLoginTime() {
			return this.col_LastLoginTime;
		}

		public void SetLastLoginTime(double dValue) {
			this.col_LastLoginTime = dValue;
		}

		public long GetReceiveAttendRewardTime() {
			return this.col_ReceiveAttendRewardTime;
		}

		public void SetReceiveAttendRewardTime(long lValue) {
			this.col_ReceiveAttendRewardTime = lValue;
		}

		/// <summary>
		/// These account-level attendance values are longs. They are kept apart from the int type,
		/// status and day count held by each DsAttend in m_dicAttends, and nothing here copies
		/// between them.
		/// </summary>
		public long GetAttendanceType() {
			return this.col_AttendanceType;
		}

		public void SetAttendanceType(long lValue) {
			this.col_AttendanceType = lValue;
		}

		public long GetAttendanceCount() {
			return this.col_AttendanceCount;
		}

		public void SetAttendanceCount(long lValue) {
			this.col_AttendanceCount = lValue;
		}

		public long GetAttendanceStatus() {
			return this.col_AttendanceStatus;
		}

		public void SetAttendanceStatus(long lValue) {
			this.col_AttendanceStatus = lValue;
		}

		public bool GetIsAttended() {
			return this.col_IsAttended;
		}

		public void SetIsAttended(bool bValue) {
			this.col_IsAttended = bValue;
		}

        public string GetUserMail()
        {
            return this.col_UserMail;
        }

        public void SetUserMail(string dValue)
        {
            this.col_UserMail = dValue;
        }

		public Dictionary<int, DsAttend> FetchAttends() {
			return this.m_dicAttends;
		}

		public bool GetIsUrgentUpdateReward() {
			return this.col_IsUrgentUpdateReward;
		}

		public void SetIsUrgentUpdateReward(bool bValue) {
			this.col_IsUrgentUpdateReward = bValue;
		}

		public bool GetIsRegisterReward() {
			return this.col_IsRegisterReward;
		}

		public void SetIsRegisterReward(bool bValue) {
			this.col_IsRegisterReward = bValue;
		}

		public double GetCreatedDate() {
			return this.col_CreatedDate;
		}

		public void SetCreatedDate(double dValue) {
			this.col_CreatedDate = dValue;
		}

        public DsCharacter GetCharacter(string nKey)
        {
			// This uses the dictionary indexer, so a missing key throws KeyNotFoundException and a
			// null key throws ArgumentNullException; it never returns null. Check
			// FetchCharacters().ContainsKey first when the key may be absent.
			return this.m_dicCharacters[nKey];
        }

        public Dictionary<int, int> GetDayDungeonCounts()
        {
            return this.m_dicDayDungeonCounts;
        }

		public Dictionary<int, DsMailABox> FetchMailABoxes()
		{
			return this.m_dicMailABoxes;
		}

		/// <summary>
		/// Clear runs on the old dictionary before the field is replaced by a different one, so anyone still holding
		/// that old reference sees it emptied. The passed dictionary is then kept by reference, not
		/// copied.
		/// </summary>
		public void SetMailABoxes(Dictionary<int, DsMailABox> _mailBox)
		{
			// Clear is skipped when the same instance is passed back, because clearing it would
			// empty the very data being set.
			if (!ReferenceEquals(m_dicMailABoxes, _mailBox))
				m_dicMailABoxes.Clear();
			// A null argument is stored as is. After that, a call with a different dictionary
			// throws NullReferenceException at Clear.
			m_dicMailABoxes = _mailBox;
		}

		public void Refresh() {
		}
	}
}
