/*
 * Holds one skill slot record: a stance, a slot number within that stance, four skill values and
 * an open flag. Each has its own unchecked getter and setter. Defaults are zero and false, and
 * Create returns a new default instance.
 */
using UnityEngine;

namespace syraVex
{
    [System.Serializable]
    public class DsSkill
    {
		private int     col_Stance = 0;         //스탠스별
		/// <summary>
		/// The 1 to 4 range noted in the field comment is not enforced; SetSlotNo stores any int.
		/// </summary>
		private int     col_SlotNo = 0;         //스탠스 당 슬롯숫자(ex.스탠스별 1~4)
		/// <summary>
		/// The four skills are separate ints rather than an array, so code that loops over them
		/// must call each getter by name.
		/// </summary>
		private int     col_First = 0;          //첫번째 스킬
		private int     col_Second = 0;         //두번째 스킬
		private int     col_Third = 0;          //세번째 스킬
		private int     col_Fourth = 0;         //네번째 스킬
		/// <summary>
		/// The open flag is independent of the skill values; setting skills does not change it.
		/// </summary>
		private bool    col_IsOpen = false;     //스킬 오픈여부

        public DsSkill()
        {
        }

        private string col__ObjectId_ = string.Empty;
        private string col__tag = string.Empty;

        public int GetStance()
        {
            return col_Stance;
        }

        public void SetStance(int nValue)
        {
            col_Stance = nValue;
        }

        public int GetSlotNo()
        {
            return col_SlotNo;
        }

        public void SetSlotNo(int nValue)
        {
            col_SlotNo = nValue;
        }

        public int GetFirst()
        {
            return col_First;
        }

        public void SetFirst(int nValue)
        {
            col_First = nValue;
        }

        public int GetSecond()
        {
            return col_Second;
        }

        public void SetSecond(int nValue)
        {
            col_Second = nValue;
        }

        public int GetThird()
        {
            return col_Third;
        }

        public void SetThird(int nValue)
        {
            col_Third = nValue;
        }

        public int GetFourth()
        {
            return col_Fourth;
        }

        public void SetFourth(int nValue)
        {
            col_Fourth = nValue;
        }

        public bool GetIsOpen()
        {
            return col_IsOpen;
        }

        public void SetIsOpen(bool bValue)
        {
            col_IsOpen = bValue;
        }

        public static DsSkill Create() { return new DsSkill(); }
    }
}
