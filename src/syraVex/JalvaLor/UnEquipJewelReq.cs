namespace syraVex.JalvaLor
{
    /// <summary>
    /// 보석 탈착 (캐릭터에 등록 되어 있는 장비의 보석 탈착)
    /// </summary>
    public class UnEquipJewelReq : blame_messages.UnEquipJewelReq, blame_messages.IWrapMessage<blame_messages.UnEquipJewelReq>
    {
        public UnEquipJewelReq() : base()
        {
        }

        /// <summary>
        /// 에러 코드
        /// </summary>
        /// <param name="eValue">에러 코드 값</param>
        public void set_error_code(blame_messages.ErrorCode eValue)
        {
        }
    }
}
