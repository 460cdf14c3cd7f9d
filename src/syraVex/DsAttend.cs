/*
 * Serializable record of one attendance entry, holding an int type, status, day count and reward
 * receive time set through plain accessors without checks.
 */
using syraVex;
using System;

namespace syraVex {
	[System.Serializable]
	public class DsAttend {

		private string col__ObjectId_ = string.Empty;

		private int col_Type = 0;

		private int col_Status = 0;

		private int col_DayCount = 0;

		private int col_RewardReceiveTime = 0;

		private string col__tag = string.Empty;
		

		public DsAttend() {
		}

		/// <summary>
		/// This has the same empty parameter list as object.GetType, so it hides that method.
		/// Through a DsAttend reference it returns the int type; through an object reference it
		/// returns System.Type.
		/// </summary>
		public int GetType() {
			return this.col_Type;
		}

		public void SetType(int nValue) {
			this.col_Type = nValue;
		}

		public int GetStatus() {
			return this.col_Status;
		}

		public void SetStatus(int nValue) {
			this.col_Status = nValue;
		}

		public int GetDayCount() {
			return this.col_DayCount;
		}

		public void SetDayCount(int nValue) {
			this.col_DayCount = nValue;
		}

		public int GetRewardReceiveTime() {
			return this.col_RewardReceiveTime;
		}

		public void SetRewardReceiveTime(int nValue) {
			this.col_RewardReceiveTime = nValue;
		}

		public static DsAttend Create()
		{
			return new DsAttend();
		}

	}
}
