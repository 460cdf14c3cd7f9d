namespace syraVex.JalvaLor
{
    /// <summary>
    /// 무료 선물 지급
    /// </summary>
    public class TakeFreeGiftRepl : blame_messages.TakeFreeGiftRepl, blame_messages.IWrapMessage<blame_messages.TakeFreeGiftRepl>
    {
        public TakeFreeGiftRepl() : base()
        {}

        /// <summary>
        /// 에러 코드
        /// </summary>
        /// <param name="eValue">에러 코드 값</param>
        public void set_error_code(blame_messages.ErrorCode eValue)
        {
            this.error_code = eValue;
        }

        /// <summary>
        /// 선물 타입
        /// </summary>
        /// <param name="lValue">선물 타입 값</param>
        public void set_type(long lValue)
        {
            this.type = lValue;
        }

        /// <summary>
        /// 선물 값
        /// </summary>
        /// <param name="dValue">선물 값</param>
        public void set_value(double dValue)
        {
            // Unlike gold and coin, the gift value keeps its fraction as a double.
            this.value = dValue;
        }

        /// <summary>
        /// 지급된 코인 양
        /// </summary>
        /// <param name="dValue">지급된 코인 양</param>
        public void set_add_gold(double dValue)
        {
            // The cast to long drops any fractional part, so 12.9 becomes 12.
            this.add_gold = (long)dValue;
        }

        /// <summary>
        /// 지급 후 코인 양
        /// </summary>
        /// <param name="dValue">선물 지급 후 코인 양</param>
        public void set_remain_coin(double dValue)
        {
            // Truncates the same way, so a remaining amount of 100.5 is stored as 100.
            this.remain_coin = (long)dValue;
        }

        /// <summary>
        /// 지급 후 캐시 양
        /// </summary>
        /// <param name="lValue">선물 지급 후 캐시 양</param>
        public void set_remain_cash(long lValue)
        {
            this.remain_cash = lValue;
        }

        /// <summary>
        /// 지급 후 포션
        /// </summary>
        /// <returns>선물 후 포션 정보</returns>
        public new PotionInfo mutable_p_potion()
        {
            // Replaces any potion already attached with a new, empty one; earlier contents are not
            // carried over.
            PotionInfo p_potion = new PotionInfo();
            this.p_potion = p_potion;
            return p_potion;
        }
    }
}
