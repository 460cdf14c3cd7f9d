/*
 * Stores a pet slot record made of a type value plus a level and a pet index for each of three
 * fixed slots. Each value has its own unchecked getter and setter. All values default to zero, and
 * Create returns a new default instance.
 */
using UnityEngine;

namespace syraVex
{
    [System.Serializable]
    public class DsPetSlot
    {
		private int     col_Type = 0; //펫 슬롯 타입
        private int     col_FirstSlot_Level = 0;    //슬롯1의 레벨정보
		/// <summary>
		/// The three slots are separate field pairs rather than a collection, so code that handles
		/// slot N must call that slot's own accessors by name.
		/// </summary>
		private int     col_FirstSlot_PetIndex = 0; //현재 오픈된 슬롯1
        private int     col_SecondSlot_Level = 0;   //슬롯2의 레벨정보
		private int     col_SecondSlot_PetIndex = 0;//현재 오픈된 슬롯2
        private int     col_ThirdSlot_Level = 0;    //슬롯3의 레벨정보
		private int     col_ThirdSlot_PetIndex = 0; //현재 오픈된 슬롯3
        public DsPetSlot() { }
        
        private string col__ObjectId_ = string.Empty;
        private string col__tag = string.Empty;

        /// <summary>
        /// Returns the int slot type and takes no arguments. Because it shares its name with
        /// object.GetType, a caller holding a DsPetSlot reference gets this int, not the runtime
        /// Type.
        /// </summary>
        public int GetType()
        {
            return col_Type;
        }

        public void SetType(int nValue)
        {
            col_Type = nValue;
        }

        public int GetFirstSlot_Level()
        {
            return col_FirstSlot_Level;
        }

        public void SetFirstSlot_Level(int nValue)
        {
            col_FirstSlot_Level = nValue;
        }

        public int GetFirstSlot_PetIndex()
        {
            return col_FirstSlot_PetIndex;
        }

        public void SetFirstSlot_PetIndex(int nValue)
        {
            col_FirstSlot_PetIndex = nValue;
        }

        public int GetSecondSlot_Level()
        {
            return col_SecondSlot_Level;
        }

        public void SetSecondSlot_Level(int nValue)
        {
            col_SecondSlot_Level = nValue;
        }

        public int GetSecondSlot_PetIndex()
        {
            return col_SecondSlot_PetIndex;
        }

        public void SetSecondSlot_PetIndex(int nValue)
        {
            col_SecondSlot_PetIndex = nValue;
        }

        public int GetThirdSlot_Level()
        {
            return col_ThirdSlot_Level;
        }

        public void SetThirdSlot_Level(int nValue)
        {
            col_ThirdSlot_Level = nValue;
        }

        public int GetThirdSlot_PetIndex()
        {
            return col_ThirdSlot_PetIndex;
        }

        public void SetThirdSlot_PetIndex(int nValue)
        {
            col_ThirdSlot_PetIndex = nValue;
        }

        /// <summary>
        /// Gives a slot record with type, all levels and all pet indices at zero.
        /// </summary>
        public static DsPetSlot Create() { return new DsPetSlot(); }
    }
}
