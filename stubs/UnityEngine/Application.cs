// Part of the stand-in for the Unity engine: Application. The platform is not Android; internet
// reachability is set by the host, the system language follows LANG (both settable properties here).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage
	{
		Belarusian = 3,
		English = 10,
		Russian = 30,
		Ukrainian = 37,
	}

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		// The device's language: the process's UI culture (LANG), English where it names none of the enum.
		public static SystemLanguage systemLanguage { get; set; } =
			Enum.TryParse(CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName, out SystemLanguage l) ? l : SystemLanguage.English;

		// The PlayerPrefs folder: $GAME_DATA_DIR when set, else <program folder>/data.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "data") : dir;
			}
		}

		internal static void Reset()
		{
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			systemLanguage = SystemLanguage.English;
		}
	}
}
