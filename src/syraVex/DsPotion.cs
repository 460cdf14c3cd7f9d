/*
 * Holds a potion record of count, cooldown start time and elapsed time, stored as plain ints
 * behind unchecked getters and setters. All three start at zero, and Create returns a fresh
 * default instance.
 */
using UnityEngine;

namespace syraVex
{
    [System.Serializable]
    public class DsPotion
    {
		private int     col_Count = 0;      //체력회복포션 개수
        /// <summary>
        /// Start time and elapsed time are stored independently; nothing here derives one from the
        /// other or from the clock.
        /// </summary>
        private int     col_StartTime = 0;  // 포션 쿨타임 시작 시간
        private int     col_ElapsedTime = 0;    // 경과 시간
        public DsPotion() { }
        
        private string col__ObjectId_ = string.Empty;
        private string col__tag = string.Empty;

        public int GetCount()
        {
            return col_Count;
        }

        public void SetCount(int nValue)
        {
            col_Count = nValue;
        }

        public int GetStartTime()
        {
            return col_StartTime;
        }

        public void SetStartTime(int nValue)
        {
            col_StartTime = nValue;
        }

        public int GetElapsedTime()
        {
            return col_ElapsedTime;
        }

        public void SetElapsedTime(int nValue)
        {
            col_ElapsedTime = nValue;
        }

        public static DsPotion Create() { return new DsPotion(); }
    }
}
