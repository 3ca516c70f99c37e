// Stand-in for PriveLio's native interface: the device's locale comes from the machine's culture.
using System.Globalization;

namespace PriveLio
{
	public static class NativeInterface
	{
		/// <summary>The two-letter region of the machine's culture (e.g. "US"), or "US" where the culture names none.</summary>
		public static string GetCurrentLocaleID()
		{
			try
			{
				return new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName;
			}
			catch (System.ArgumentException)
			{
				return "US";
			}
		}
	}
}
