namespace syraVex.JalvaLor
{
    /// <summary>
    /// 스킬 업그레이드 확인
    /// </summary>
    public class UpdateSkillRepl : blame_messages.UpdateSkillRepl, blame_messages.IWrapMessage<blame_messages.UpdateSkillRepl>
    {
        public UpdateSkillRepl() : base()
        {
        }

        /// <summary>
        /// 업그레이드 후 보유 스킬 포인트 갱신
        /// </summary>
        /// <param name="lValue">업그레이드 후 잔여 스킬 포인트</param>
        public void set_remain_skill_point(long lValue)
        {
            // This is the point balance left after spending, which can differ from the total
            // below.
            this.remain_skill_point = lValue;
        }

        /// <summary>
        /// 업그레이드 후 총 보유 스킬 포인트 갱신
        /// </summary>
        /// <param name="lValue">업그레이드 후 총 보유 스킬 포인트</param>
        public void set_total_skill_point(long lValue)
        {
            this.total_skill_point = lValue;
        }

        /// <summary>
        /// 에러 코드
        /// </summary>
        /// <param name="eValue">에러 코드 값</param>
        public void set_error_code(blame_messages.ErrorCode eValue)
        {
            this.error_code = eValue;
        }

        /// <summary>
        /// 스킬 업그레이드 정보 추가
        /// </summary>
        /// <returns>스킬 정보</returns>
        public new SkillInfo add_skills()
        {
            // Appends one skill entry per call, so one upgraded skill maps to one call.
            SkillInfo p_skills = new SkillInfo();
            this.skills.Add(p_skills);
            return p_skills;
        }
    };
}
