// Stand-in for PriveLio's ad manager and banner anchor: no ad plays, so there is nothing to stop.
namespace PriveLio
{
	public class AdManager
	{
		/// <summary>Stops the ads that play: none.</summary>
		public void Stop()
		{
		}

		/// <summary>The height of the banner ad at the screen's bottom, in pixels: a 50-point banner at 2x while one shows, else 0.</summary>
		public static float GetBannerHeightInPixel()
		{
			return BannerAnchor.BannerActive ? 100f : 0f;
		}
	}

	public static class BannerAnchor
	{
		/// <summary>Whether a banner ad shows; none does until something sets it.</summary>
		public static bool BannerActive { get; set; }
	}
}
