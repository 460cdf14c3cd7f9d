namespace syraVex.JalvaLor
{
    /// <summary>
    /// 펫 슬롯 정보를 교체 (slot1, slot2에 담긴 펫 각각 정보 수정)
    /// </summary>
    public class SwapPetSlotSetReq : blame_messages.SwapPetSlotSetReq, blame_messages.IWrapMessage<blame_messages.SwapPetSlotSetReq>
    {
        /// <summary>
        /// A request carries no error code; the setter exists only to satisfy the shared wrapper
        /// interface.
        /// </summary>
        public SwapPetSlotSetReq() : base()
        {}

        /// <summary>
        /// 에러 코드
        /// </summary>
        /// <param name="eValue">에러 코드 값</param>
        public void set_error_code(blame_messages.ErrorCode eValue)
        {
        }
    }
}
