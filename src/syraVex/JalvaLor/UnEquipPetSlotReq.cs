namespace syraVex.JalvaLor
{
    /// <summary>
    /// 펫 슬롯에 등록 되어 있는 펫을 수정 한다(slot1, slot2에 담긴 펫 각각 정보 수정)
    /// </summary>
    public class UnEquipPetSlotReq : blame_messages.UnEquipPetSlotReq, blame_messages.IWrapMessage<blame_messages.UnEquipPetSlotReq>
    {
        public UnEquipPetSlotReq() : base()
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
