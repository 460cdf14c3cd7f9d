// Stand-in for the Google Play services bindings (PendingResult): written here because R is bound to Result from this folder.
namespace Com.Google.Android.Gms.Common.Api
{
	public abstract class PendingResult<R> where R : Result
	{
	}
}
