/*
 * Gold sync request wrapper whose set_error_code accepts an error code but stores nothing.
 */
namespace syraVex.JalvaLor
{
    public class SyncGoldReq : blame_messages.SyncGoldReq, blame_messages.IWrapMessage<blame_messages.SyncGoldReq>
    {
        public SyncGoldReq() : base()
        {}

        public void set_error_code(blame_messages.ErrorCode eValue)
        {}
    }
}
