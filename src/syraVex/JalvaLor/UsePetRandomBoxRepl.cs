/*
 * Pet random box reply wrapper. Its setters copy the error code and the cash and coin totals into
 * inherited fields, and add_pets grows the pets list.
 */
namespace syraVex.JalvaLor
{
    /// <summary>
    /// 펫 램덤 박스 사용 완료 응답
    /// </summary>
    public class UsePetRandomBoxRepl : blame_messages.UsePetRandomBoxRepl, blame_messages.IWrapMessage<blame_messages.UsePetRandomBoxRepl>
    {
        public UsePetRandomBoxRepl() : base()
        {}

        public void set_error_code(blame_messages.ErrorCode eValue)
        {
            this.error_code = eValue;
        }

        public void set_total_cash(double dValue)
        {
            this.total_cash = dValue;
        }

        public void set_total_coin(double dValue)
        {
            this.total_coin = dValue;
        }

        /// <summary>
        /// 획득한 펫 정보 추가
        /// </summary>
        /// <returns>펫 정보</returns>
        public new PetInfo add_pets()
        {
            // The new PetInfo is appended before it is returned, so the caller fills an entry
            // already in pets; each call adds one more entry.
            PetInfo p_get_pets = new PetInfo();
            pets.Add(p_get_pets);
            return p_get_pets;
        }
    }
}
