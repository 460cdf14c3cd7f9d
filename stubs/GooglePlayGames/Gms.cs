// Stand-in for the Google Play services bindings (Com.Google.Android.Gms): the pieces src/Com lacks; no Play services answer here.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats { }
}
