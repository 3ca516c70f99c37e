/// <summary>
/// Feeds the special offer gauge: each collected piece of the gauge's colour adds one, and a full gauge
/// sends the special pieces. processing stays set while they fly, and SpecialOfferManager clears it when
/// the last one lands; the gauge takes nothing meanwhile.
/// </summary>
public static class SpecialOfferPump
{
	public static bool processing;

	/// <summary>
	/// Called by the board for every normal piece it collects, at its cell: the gauge's bubble flies from there.
	/// </summary>
	public static void Collect(Point pt, int colorIndex)
	{
		SpecialOfferManager so = SpecialOfferManager.SO;
		if (processing || so == null || !so.gameObject.activeInHierarchy || colorIndex != SpecialOfferManager.collectingColor)
		{
			return;
		}
		so.currentCollectingBlockNumberForSpecialOffer++;
		so.SendSmallBubbleToOverayBoard(pt, colorIndex);
		if (so.currentCollectingBlockNumberForSpecialOffer >= JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer)
		{
			processing = true;
			so.SendSpecialOffer();
		}
	}
}
