namespace syraVex.JalvaLor
{
    /// <summary>
    /// 펫 슬롯 정보를 교체 하여 변경 된 정보를 전달
    /// </summary>
    public class UnEquipPetSlotRepl : blame_messages.UnEquipPetSlotRepl, blame_messages.IWrapMessage<blame_messages.UnEquipPetSlotRepl>
    {
        public UnEquipPetSlotRepl() : base()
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
        /// 펫 정보 추가
        /// </summary>
        /// <returns>펫 정보</returns>
        public new PetSlotInfo add_pet_slot_infos()
        {
            PetSlotInfo p_pet_slot_infos = new PetSlotInfo();
            // Appends a new slot entry each call; the order of calls sets the order in the list.
            this.pet_slot_infos.Add(p_pet_slot_infos);
            return p_pet_slot_infos;
        }
    }
}
