/*
 * Holds one pet's record as private fields, each read and written through its own getter and
 * setter. No setter checks its input, so any int or bool passed in is stored as is. Fields start
 * at zero, false or an empty string. Create returns a fresh default instance, just as the public
 * constructor does.
 */
using UnityEngine;

namespace syraVex
{
    /// <summary>
    /// The attribute marks the class for serializers that honor System.Serializable; it adds no
    /// behavior to the accessors below.
    /// </summary>
    [System.Serializable]
    public class DsPet
    {
		private int     col_Grade = 0;           //등급
		private int     col_Level = 0;         //레벨
		private int col_ToughenLevel = 0;  //강화레벨
		private int col_EnchantLevel = 0;  //마법레벨
		private int col_ExpLevel = 0; //경험치 레밸
		private int col_Exp = 0;  //경험치
		/// <summary>
		/// The equip flag and the equip index are set separately, so clearing col_IsEquip leaves
		/// the last col_EquipIndex in place.
		/// </summary>
		private bool    col_IsEquip = false;      //장착버서카인드
		private int     col_EquipIndex = 0;  //장착위치
		/// <summary>
		/// col_Acquire and col_IsAcquire are two distinct flags with the similar accessors
		/// GetAcquire and GetIsAcquire, so check the name before wiring one up.
		/// </summary>
		private bool    col_Acquire = false;   //획득여부

        private bool    col_IsAcquire = false;  //자동복싱 획득유무
        private bool    col_IsDie = false;      //펫죽음유무

        private int col_ContentIndex = 0; // 인게임에서 콘텐츠를 구분하는 인덱스
        /// <summary>
        /// SetCount overwrites the use count; it does not add to the stored value.
        /// </summary>
        private int col_Count = 0; //펫 사용횟수
        public DsPet() { }

        /// <summary>
        /// These two strings have no accessors in this class and keep their empty defaults here.
        /// </summary>
        private string col__ObjectId_ = string.Empty;
        private string col__tag = string.Empty;

        public int GetGrade()
        {
            return col_Grade;
        }

        public void SetGrade(int nValue)
        {
            col_Grade = nValue;
        }

        public int GetLevel()
        {
            return col_Level;
        }

        public void SetLevel(int nValue)
        {
            col_Level = nValue;
        }

        public int GetToughenLevel()
        {
            return col_ToughenLevel;
        }

        public void SetToughenLevel(int nValue)
        {
            col_ToughenLevel = nValue;
        }

        public int GetEnchantLevel()
        {
            return col_EnchantLevel;
        }

        public void SetEnchantLevel(int nValue)
        {
            col_EnchantLevel = nValue;
        }

        public int GetExpLevel()
        {
            return col_ExpLevel;
        }

        public void SetExpLevel(int nValue)
        {
            col_ExpLevel = nValue;
        }

        public int GetExp()
        {
            return col_Exp;
        }

        public void SetExp(int nValue)
        {
            col_Exp = nValue;
        }

        public bool GetIsEquip()
        {
            return col_IsEquip;
        }

        public void SetIsEquip(bool bValue)
        {
            col_IsEquip = bValue;
        }

        public int GetEquipIndex()
        {
            return col_EquipIndex;
        }

        public void SetEquipIndex(int nValue)
        {
            col_EquipIndex = nValue;
        }

        public bool GetAcquire()
        {
            return col_Acquire;
        }

        public void SetAcquire(bool bValue)
        {
            col_Acquire = bValue;
        }

        public bool GetIsAcquire()
        {
            return col_IsAcquire;
        }

        public void SetIsAcquire(bool bValue)
        {
            col_IsAcquire = bValue;
        }

        public bool GetIsDie()
        {
            return col_IsDie;
        }

        public void SetIsDie(bool bValue)
        {
            col_IsDie = bValue;
        }

        public int GetContentIndex()
        {
            return col_ContentIndex;
        }

        public void SetContentIndex(int nValue)
        {
            col_ContentIndex = nValue;
        }

        public int GetCount()
        {
            return col_Count;
        }

        public void SetCount(int nValue)
        {
            col_Count = nValue;
        }
        /// <summary>
        /// Same result as new DsPet(): every field at its default.
        /// </summary>
        public static DsPet Create() { return new DsPet(); }
    }
}
