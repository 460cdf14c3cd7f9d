/*
 * Unlock-item request wrapper; its set_error_code takes an error code and stores nothing.
 */
namespace syraVex.JalvaLor
{
    public class UnLockItemReq : blame_messages.UnLockItemReq, blame_messages.IWrapMessage<blame_messages.UnLockItemReq>
    {
        public UnLockItemReq() : base()
        {}

        public void set_error_code(blame_messages.ErrorCode eValue)
        {}
    }
}
