// Stand-in for PriveLio's ad manager and banner anchor: no ad plays, so there is nothing to stop.
namespace PriveLio
{
	public class AdManager
	{
		/// <summary>Stops the ads that play: none.</summary>
		public void Stop()
		{
		}
	}

	public static class BannerAnchor
	{
		/// <summary>Whether a banner ad shows; none does until something sets it.</summary>
		public static bool BannerActive { get; set; }
	}
}
