namespace syraVex.JalvaLor
{
    /// <summary>
    /// 무료 선물 지급
    /// </summary>
    public class TakeFreeGiftReq : blame_messages.TakeFreeGiftReq, blame_messages.IWrapMessage<blame_messages.TakeFreeGiftReq>
    {
        public TakeFreeGiftReq() : base()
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
