// Stand-in for the Appodeal ads SDK (AppodealAds.Unity.Api / .Common): initialize makes the given
// ad types ready; showing a rewarded video calls the registered listener's shown, finished and
// closed callbacks at once. No ads are shown.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
	public class Appodeal
	{
		public const int INTERSTITIAL = 3;
		public const int REWARDED_VIDEO = 128;

		static int readyTypes;
		static IRewardedVideoAdListener rewardedVideoListener;

		public static void initialize(string appKey, int adTypes)
		{
			readyTypes |= adTypes;
		}

		public static bool isLoaded(int adTypes)
		{
			return adTypes != 0 && (readyTypes & adTypes) == adTypes;
		}

		public static bool show(int adTypes)
		{
			if (!isLoaded(adTypes))
				return false;

			if (adTypes == REWARDED_VIDEO && rewardedVideoListener != null)
			{
				rewardedVideoListener.onRewardedVideoShown();
				rewardedVideoListener.onRewardedVideoFinished(1, "reward");
				rewardedVideoListener.onRewardedVideoClosed(true);
			}
			return true;
		}

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
		{
			rewardedVideoListener = listener;
		}
	}
}

namespace AppodealAds.Unity.Common
{
	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded();
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoFinished(int amount, string name);
		void onRewardedVideoClosed(bool finished);
	}
}
