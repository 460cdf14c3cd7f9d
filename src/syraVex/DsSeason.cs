/*
 * Holds one season value under an int key, together with an update time. The key and time are
 * public fields as well as having accessors. The constructor is private, so instances come only
 * from Create or FetchByKey; both just build a new object holding the given key.
 */
using UnityEngine;

namespace syraVex
{
    [System.Serializable]
    public class DsSeason
    {
        public int      col_Key;              //시즌용 키값
        public int      col_Value;              //시즌값
        public long     col_UpdateTime;         //밀리세컨드로 저장.
        private DsSeason(int nValue) {
            col_Key = nValue;
        }

        public string col__ObjectId_ = string.Empty;
        public string col__tag = string.Empty;

        public int GetValue()
        {
            return col_Value;
        }

        public void SetValue(int nValue)
        {
            col_Value = nValue;
        }

        public long GetUpdateTime()
        {
            return col_UpdateTime;
        }

        public void SetUpdateTime(long lValue)
        {
            col_UpdateTime = lValue;
        }

        public static DsSeason Create(int nValue) { return new DsSeason(nValue); }
        /// <summary>
        /// Like Create, FetchByKey(3) yields key 3 with value 0 and update time 0.
        /// </summary>
        public static DsSeason FetchByKey(int nKey) { return new DsSeason(nKey); }
    }
}
