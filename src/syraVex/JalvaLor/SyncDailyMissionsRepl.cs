/*
 * Daily mission sync reply wrapper whose set_error_code writes the given code into the inherited
 * error_code field.
 */
namespace syraVex.JalvaLor
{
    public class SyncDailyMissionsRepl : blame_messages.SyncDailyMissionsRepl, blame_messages.IWrapMessage<blame_messages.SyncDailyMissionsRepl>
    {
        public SyncDailyMissionsRepl() : base()
        {}

        public void set_error_code(blame_messages.ErrorCode eValue)
        {
            this.error_code = eValue;
        }
    }
}
