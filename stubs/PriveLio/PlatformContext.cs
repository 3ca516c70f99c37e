// Stand-in for PriveLio's platform context: what the device and the install tell the game.
namespace PriveLio
{
	public class PlatformContext
	{
		public enum StoreType
		{
			GooglePlay,
			AppleStore,
		}

		/// <summary>The store that the game was installed from: Google Play here.</summary>
		public StoreType storeType = StoreType.GooglePlay;
		/// <summary>True on the game's first run after install. Nothing installs here: false unless a test sets it.</summary>
		public bool isFirstRun;
	}
}
