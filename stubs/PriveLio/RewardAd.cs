// Stand-in for PriveLio's rewarded ads: no ad is ever ready, so none plays.
using System;

namespace PriveLio
{
	public static class RewardAd
	{
		/// <summary>Whether a rewarded ad is ready for the placement: never.</summary>
		public static bool IsAdInterstitialReward(string placement)
		{
			return false;
		}

		/// <summary>Plays the placement's ad: none is ready, so the callback hears at once that it was not watched.</summary>
		public static void ShowVideoAds(string placement, Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}
	}
}
