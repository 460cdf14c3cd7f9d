namespace syraVex.JalvaLor
{
    /// <summary>
    /// 기어(재화) 정보 동기화
    /// </summary>
    public class SyncGoldRepl : blame_messages.SyncGoldRepl, blame_messages.IWrapMessage<blame_messages.SyncGoldRepl>
    {
        public SyncGoldRepl() : base()
        {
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
        /// 재료 추가
        /// </summary>
        /// <returns>재료 정보</returns>
        public new BaseMaterialInfo add_materials()
        {
            // A fresh material entry is appended each time and returned, so the caller fills it in
            // place.
            BaseMaterialInfo p_materials = new BaseMaterialInfo();
            this.materials.Add(p_materials);
            return p_materials;
        }
    }
}
