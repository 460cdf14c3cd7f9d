namespace syraVex.JalvaLor
{
    /// <summary>
    /// 포션을 인벤토리에 담기
    /// </summary>
    public class UsePotionRepl : blame_messages.UsePotionRepl, blame_messages.IWrapMessage<blame_messages.UsePotionRepl>
    {
        public UsePotionRepl() : base()
        { }

        /// <summary>
        /// 에러 코드
        /// </summary>
        /// <param name="eValue">에러 코드 값</param>
        public void set_error_code(blame_messages.ErrorCode eValue)
        {
            this.error_code = eValue;
        }

        /// <summary>
        /// 포션 mutable 반환
        /// </summary>
        public new PotionInfo mutable_potion()
        {
            // Swaps in a new, empty potion in place of any earlier one.
            PotionInfo p_potion = new PotionInfo();
            this.potion = p_potion;
            return p_potion;
        }
    }
}
