namespace syraVex.JalvaLor
{
    /// <summary>
    /// 포션을 인벤토리에 담기
    /// </summary>
    public class UsePotionReq : blame_messages.UsePotionReq, blame_messages.IWrapMessage<blame_messages.UsePotionReq>
    {
        public UsePotionReq() : base()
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
