namespace syraVex.JalvaLor
{
    /// <summary>
    /// 펫 램덤 박스 사용 요청
    /// </summary>
    public class UsePetRandomBoxReq : blame_messages.UsePetRandomBoxReq, blame_messages.IWrapMessage<blame_messages.UsePetRandomBoxReq>
    {
        public UsePetRandomBoxReq() : base()
        {}

        /// <summary>
        /// Does nothing, since the request has no error code.
        /// </summary>
        public void set_error_code(blame_messages.ErrorCode eValue)
        {
        }
    }
}
