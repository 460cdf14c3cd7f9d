namespace syraVex.JalvaLor
{
    /// <summary>
    /// 펫 슬롯 정보를 교체 하여 변경 된 정보를 전달
    /// </summary>
    public class SwapPetSlotSetRepl : blame_messages.SwapPetSlotSetRepl, blame_messages.IWrapMessage<blame_messages.SwapPetSlotSetRepl>
    {
        public SwapPetSlotSetRepl() : base()
        {}

        /// <summary>
        /// 에러 코드
        /// </summary>
        /// <param name="eValue">에러 코드 값</param>
        public void set_error_code(blame_messages.ErrorCode eValue)
        {
            // Replies keep the server's error code so the caller can tell failure from success.
            this.error_code = eValue;
        }

        /// <summary>
        /// 펫 정보 추가
        /// </summary>
        /// <returns>펫 정보</returns>
        public new PetSlotInfo add_pet_slot_infos()
        {
            PetSlotInfo p_pet_slot_infos = new PetSlotInfo();
            // Each call appends a new, empty entry and hands it back for filling, so calling it
            // twice leaves two slot entries in the reply.
            this.pet_slot_infos.Add(p_pet_slot_infos);
            return p_pet_slot_infos;
        }
    }
}
