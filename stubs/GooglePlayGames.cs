// Stand-in for the Google Play Games plugin and the Google Play services (GooglePlayGames,
// Com.Google.Android.Gms): the types that the ported plugin files in the game's code name but do
// not define. They are empty: nothing calls them.

namespace GooglePlayGames
{
	public class TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { }

	public class PlayerStats { }

	public class PlayGamesClientConfiguration { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }

	public class GoogleApiClient { }

	public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats { }

	public class Stats_LoadPlayerStatsResultObject { }
}
