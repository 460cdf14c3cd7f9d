namespace syraVex.JalvaLor
{
    /// <summary>
    /// 스킬 레벨 업그레이드 요청
    /// </summary>
    public class UpdateSkillReq : blame_messages.UpdateSkillReq, blame_messages.IWrapMessage<blame_messages.UpdateSkillReq>
    {
        public UpdateSkillReq() : base()
        {
        }

        /// <summary>
        /// 에러 코드
        /// </summary>
        /// <param name="eValue">에러 코드 값</param>
        public void set_error_code(blame_messages.ErrorCode eValue)
        {}
    }
}
