
namespace syraVex.JalvaLor
{
    /// <summary>
    /// 획득된 상품, 재료, 포션을 즉시 사용 하는 경우
    /// </summary>
    public class UseGoodsReq : blame_messages.UseGoodsReq, blame_messages.IWrapMessage<blame_messages.UseGoodsReq>
    {
        public UseGoodsReq() : base()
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
