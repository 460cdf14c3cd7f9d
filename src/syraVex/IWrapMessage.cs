/*
 * Lets callers set an error code on wrappers of ProtoBuf-extensible message types.
 */
namespace syraVex 
{
	public interface IWrapMessage<T> where T: ProtoBuf.IExtensible, new()
	{
		void set_error_code(blame_messages.ErrorCode eValue);
	}
}
