/*
 * Daily mission sync request wrapper; its set_error_code stores nothing.
 */
namespace syraVex.JalvaLor
{
    public class SyncDailyMissionsReq : blame_messages.SyncDailyMissionsReq, blame_messages.IWrapMessage<blame_messages.SyncDailyMissionsReq>
    {
        public SyncDailyMissionsReq() : base()
        {}

        public void set_error_code(blame_messages.ErrorCode eValue)
        {}


        /// <summary>
        /// Reads Count from the inherited missions list, so an empty list gives 0.
        /// </summary>
        public int missions_size()
        {
            return this.missions.Count;
        }
    }
}
