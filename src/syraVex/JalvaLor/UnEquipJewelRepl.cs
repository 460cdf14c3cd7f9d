namespace syraVex.JalvaLor
{
    /// <summary>
    /// 보석 탈착
    /// </summary>
    public class UnEquipJewelRepl : blame_messages.UnEquipJewelRepl, blame_messages.IWrapMessage<blame_messages.UnEquipJewelRepl>
    {
        public UnEquipJewelRepl() : base()
        {
        }

        /// <summary>
        /// 사용한 슬롯
        /// </summary>
        /// <param name="lValue">사용한 슬롯 번호</param>
        public void set_slot(long lValue)
        {
            this.slot = lValue;
        }

        /// <summary>
        /// 에러 코드
        /// </summary>
        /// <param name="eValue">에러 코드 값</param>
        public void set_error_code(blame_messages.ErrorCode eValue)
        {
            this.error_code = eValue;
        }

        /// <summary>
        /// 아이템 정보 mutable 반환
        /// </summary>
        public new ItemInfo mutable_iteminfo()
        {
            // Each call swaps in a new, blank item, so fill it only after this call.
            ItemInfo p_iteminfo = new ItemInfo();
            this.iteminfo = p_iteminfo;
            return p_iteminfo;
        }
    }
}
