// Replacement for PriveLio's context: the shared services of the maker's library, reached from anywhere.
namespace PriveLio
{
	public static class Context
	{
		static readonly PlatformContext platform = new PlatformContext();
		static readonly UncleBill uncleBill = new UncleBill();
		static readonly AdManager adManager = new AdManager();

		/// <summary>What the platform tells of the device and the install.</summary>
		public static PlatformContext BMPlatform
		{
			get { return platform; }
		}

		/// <summary>The billing client; it is there from the start, so that rewards may be paid.</summary>
		public static UncleBill UncleBill
		{
			get { return uncleBill; }
		}

		public static AdManager AdManager
		{
			get { return adManager; }
		}
	}
}
