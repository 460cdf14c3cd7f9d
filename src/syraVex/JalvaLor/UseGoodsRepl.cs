
namespace syraVex.JalvaLor
{
    /// <summary>
    /// 획득된 상품 또는 재료 또는 포션을 즉시 사용 하는 경우
    /// </summary>
    public class UseGoodsRepl : blame_messages.UseGoodsRepl, blame_messages.IWrapMessage<blame_messages.UseGoodsRepl>
    {
        public UseGoodsRepl() : base()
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
        /// 보유 재화 타입
        /// 포션은 포션 코드 Ex: 2,3 또는 (CostType.Potion_Index_2, CostType.Potion_Index_3)
        /// </summary>
        /// <param name="eValue">보유 재화 타입</param>
        public void set_cost_type(blame_messages.CostType eValue)
        {
            // Potions are sent as potion index codes here instead of as a general currency kind.
            this.cost_type = eValue;
        }

        /// <summary>
        /// 보유한 재료 증가 수량
        /// </summary>
        /// <param name="dValue">보유한 재화 증가 수량</param>
        public void set_remain_total(double dValue)
        {
            // Stays a double, so fractional totals pass through unchanged.
            this.remain_total = dValue;
        }

        /// <summary>
        /// 재료 증가 수량
        /// </summary>
        /// <param name="dValue">증분된 재화 수</param>
        public void set_max_gain_total(double dValue)
        {
            this.max_gain_total = dValue;
        }
    }
}
