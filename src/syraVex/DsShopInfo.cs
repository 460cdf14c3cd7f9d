/*
 * Holds a shop purchase record of purchase time, finish time, ticket index and purchase count,
 * stored as ints behind unchecked getters and setters. Unlike the other record classes here, it
 * has no Create factory, so callers use the public constructor.
 */
using UnityEngine;

namespace syraVex
{
    [System.Serializable]
    public class DsShopInfo
    {
		private int    col_PurchasedTime = 0;           //구매한 시간
		/// <summary>
		/// Finish time is set separately from purchase time; nothing here computes or compares the
		/// two.
		/// </summary>
		private int     col_FinishTime = 0;         //이용권종료시간
		private int     col_FlatRateTicketIndex = 0;       //이용권인덱스
		/// <summary>
		/// SetPurchasedCount replaces the count rather than adding to it.
		/// </summary>
		private int     col_PurchasedCount = 0;  //구매횟수
        public DsShopInfo() { }
        
        private string col__ObjectId_ = string.Empty;
        private string col__tag = string.Empty;

        public int GetPurchasedTime()
        {
            return col_PurchasedTime;
        }

        public void SetPurchasedTime(int nValue)
        {
            col_PurchasedTime = nValue;
        }

        public int GetFinishTime()
        {
            return col_FinishTime;
        }

        public void SetFinishTime(int nValue)
        {
            col_FinishTime = nValue;
        }

        public int GetFlatRateTicketIndex()
        {
            return col_FlatRateTicketIndex;
        }

        public void SetFlatRateTicketIndex(int nValue)
        {
            col_FlatRateTicketIndex = nValue;
        }

        public int GetPurchasedCount()
        {
            return col_PurchasedCount;
        }

        public void SetPurchasedCount(int nValue)
        {
            col_PurchasedCount = nValue;
        }
    }
}
