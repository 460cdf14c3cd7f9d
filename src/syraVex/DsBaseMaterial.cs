/*
 * Serializable material entry holding an int index, a count and a new flag, read and written
 * through plain accessors with no range checks. Create returns an instance with zero index and
 * count and the flag false.
 */
using syraVex;
using System;

namespace syraVex {
	[System.Serializable]
	public class DsBaseMaterial {

		private int col_Index = 0;

		private int col_Count = 0;

		private bool col_isNew = false;

		private string col__ObjectId_ = string.Empty;

		private string col__tag = string.Empty;
		

		public DsBaseMaterial() {
		}

		public int GetIndex() {
			return this.col_Index;
		}

		public void SetIndex(int nValue) {
			this.col_Index = nValue;
		}

		public int GetCount() {
			return this.col_Count;
		}

		public void SetCount(int nValue) {
			this.col_Count = nValue;
		}

		public bool GetisNew() {
			return this.col_isNew;
		}

		public void SetisNew(bool bValue) {
			this.col_isNew = bValue;
		}

		public static DsBaseMaterial Create()
		{
			return new DsBaseMaterial();
		}
	} 
}
