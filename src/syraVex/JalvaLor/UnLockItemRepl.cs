/*
 * Unlock-item reply wrapper whose setters write straight into the inherited error_code and
 * item_uid fields. Its constructor implicitly runs the base parameterless constructor.
 */
namespace syraVex.JalvaLor
{
    public class UnLockItemRepl : blame_messages.UnLockItemRepl, blame_messages.IWrapMessage<blame_messages.UnLockItemRepl>
    {
        public UnLockItemRepl()
        {}

        public void set_error_code(blame_messages.ErrorCode eValue)
        {
            this.error_code = eValue;
        }

        public void set_item_uid(int nValue)
        {
            this.item_uid = nValue;
        }
    }
}
