/*
 * Defines six daily quests: three read a shared yellow-piece counter and three read a shared X
 * breaker use counter. Each quest is a DailyQuest subclass whose members return fixed values. No
 * quest keeps its own state. IsClear and GetProgress both read the same counter from
 * DataContainer<Data.Root>.Data.gameData.record and compare it to the quest's threshold, so they
 * agree on completion. Within each counter family the quests share Index and differ by GroupIndex
 * 0, 1 and 2, with thresholds rising in that order.
 */
using UnityEngine;

/// <summary>
/// Lowest yellow-piece tier. Both IsClear and GetProgress use the figure 40.
/// </summary>
public class Yellow40pieces : DailyQuest
{
	public override int GroupIndex { get { return 0; } }
	public override int Index { get { return 3; } }

	public override string Title { get { return "Collect pieces!"; } }
	public override string Description { get { return "Collect 40 yellow pieces!"; } }

	/// <summary>
	/// Four names joined by '%' in one string. Every quest here uses this format, and the
	/// GroupIndex 2 quests name a different set of four.
	/// </summary>
	public override string RewardItemName { get { return "coin%rainbow%extra_move%bomb_lollipop"; } }
	public override int RewardCount { get { return 1; } }
	public override string ID { get { return "Yellow40pieces"; } }
	public override string NeedsName { get { return "block_yellow"; } }

	/// <summary>
	/// Because it uses &gt;=, a counter of exactly 40 clears the quest. The counter is shared with
	/// the other yellow quests, so it may already be past this threshold when the quest is shown.
	/// </summary>
	public override bool IsClear() { return DataContainer<Data.Root>.Data.gameData.record.Quest_YellowPieceCount >= 40; }
	/// <summary>
	/// Empty. Progress comes only from the persistent record counter, so this quest needs no setup
	/// or teardown around play.
	/// </summary>
	public override void BeginTracking() { }
	public override void EndTracking() { }

	/// <summary>
	/// Clamps the displayed count to the threshold, so a counter of 57 shows "40/40" rather than
	/// "57/40". A count below the threshold passes through unchanged.
	/// </summary>
	public override string GetProgress()
	{
		var count = DataContainer<Data.Root>.Data.gameData.record.Quest_YellowPieceCount;
		var max = 40;
		if (count > max) count = max;
		return string.Format("{0}/{1}", count, max);
	}
}

/// <summary>
/// Middle yellow tier. It reads the same counter as the 40-piece quest, but IsClear, GetProgress
/// and Description all use 120.
/// </summary>
public class Yellow80pieces : DailyQuest
{
	public override int GroupIndex { get { return 1; } }
	public override int Index { get { return 3; } }

	public override string Title { get { return "Collect pieces!"; } }
	public override string Description { get { return "Collect 120 yellow pieces!"; } }

	public override string RewardItemName { get { return "coin%rainbow%extra_move%bomb_lollipop"; } }
	public override int RewardCount { get { return 1; } }
	public override string ID { get { return "Yellow80pieces"; } }
	public override string NeedsName { get { return "block_yellow"; } }

	public override bool IsClear() { return DataContainer<Data.Root>.Data.gameData.record.Quest_YellowPieceCount >= 120; }
	public override void BeginTracking() { }
	public override void EndTracking() { }

	public override string GetProgress()
	{
		var count = DataContainer<Data.Root>.Data.gameData.record.Quest_YellowPieceCount;
		var max = 120;
		if (count > max) count = max;
		return string.Format("{0}/{1}", count, max);
	}
}

/// <summary>
/// Highest yellow tier. It needs 300 pieces in both IsClear and GetProgress and offers the second
/// reward set.
/// </summary>
public class Yellow120pieces : DailyQuest
{
	public override int GroupIndex { get { return 2; } }
	public override int Index { get { return 3; } }

	public override string Title { get { return "Collect pieces!"; } }
	public override string Description { get { return "Collect 300 yellow pieces!"; } }

	public override string RewardItemName { get { return "coin%hammer%honey_brush%change_lollipop"; } }
	public override int RewardCount { get { return 1; } }
	public override string ID { get { return "Yellow120pieces"; } }
	public override string NeedsName { get { return "block_yellow"; } }

	public override bool IsClear() { return DataContainer<Data.Root>.Data.gameData.record.Quest_YellowPieceCount >= 300; }
	public override void BeginTracking() { }
	public override void EndTracking() { }

	public override string GetProgress()
	{
		var count = DataContainer<Data.Root>.Data.gameData.record.Quest_YellowPieceCount;
		var max = 300;
		if (count > max) count = max;
		return string.Format("{0}/{1}", count, max);
	}
}

/// <summary>
/// Lowest X breaker tier, with threshold 10 on Quest_UseXBreakerCount. NeedsName differs per tier
/// (x_blue, x_red, x_orange), even though all three tiers read the same counter.
/// </summary>
public class XBreaker10 : DailyQuest
{
	public override int GroupIndex { get { return 0; } }
	public override int Index { get { return 7; } }

	public override string Title { get { return "Use X breaker!"; } }
	public override string Description { get { return "Use 10 X breaker!"; } }

	public override string RewardItemName { get { return "coin%rainbow%extra_move%bomb_lollipop"; } }
	public override int RewardCount { get { return 1; } }
	public override string ID { get { return "XBreaker10"; } }
	public override string NeedsName { get { return "x_blue"; } }

	public override bool IsClear() { return DataContainer<Data.Root>.Data.gameData.record.Quest_UseXBreakerCount >= 10; }
	public override void BeginTracking() { }
	public override void EndTracking() { }

	/// <summary>
	/// With a counter of 14 the clamp gives "10/10", matching IsClear, which is already true.
	/// </summary>
	public override string GetProgress()
	{
		var count = DataContainer<Data.Root>.Data.gameData.record.Quest_UseXBreakerCount;
		var max = 10;
		if (count > max) count = max;
		return string.Format("{0}/{1}", count, max);
	}
}

/// <summary>
/// Middle X breaker tier. IsClear, GetProgress and Description all use 20.
/// </summary>
public class XBreaker15 : DailyQuest
{
	public override int GroupIndex { get { return 1; } }
	public override int Index { get { return 7; } }

	public override string Title { get { return "Use X breaker!"; } }
	public override string Description { get { return "Use 20 X breaker!"; } }

	public override string RewardItemName { get { return "coin%rainbow%extra_move%bomb_lollipop"; } }
	public override int RewardCount { get { return 1; } }
	public override string ID { get { return "XBreaker15"; } }
	public override string NeedsName { get { return "x_red"; } }

	public override bool IsClear() { return DataContainer<Data.Root>.Data.gameData.record.Quest_UseXBreakerCount >= 20; }
	public override void BeginTracking() { }
	public override void EndTracking() { }

	public override string GetProgress()
	{
		var count = DataContainer<Data.Root>.Data.gameData.record.Quest_UseXBreakerCount;
		var max = 20;
		if (count > max) count = max;
		return string.Format("{0}/{1}", count, max);
	}
}

/// <summary>
/// Highest X breaker tier, with threshold 50 and the second reward set.
/// </summary>
public class XBreaker20 : DailyQuest
{
	public override int GroupIndex { get { return 2; } }
	public override int Index { get { return 7; } }

	public override string Title { get { return "Use X breaker!"; } }
	public override string Description { get { return "Use 50 X breaker!"; } }

	public override string RewardItemName { get { return "coin%hammer%honey_brush%change_lollipop"; } }
	public override int RewardCount { get { return 1; } }
	public override string ID { get { return "XBreaker20"; } }
	public override string NeedsName { get { return "x_orange"; } }

	public override bool IsClear() { return DataContainer<Data.Root>.Data.gameData.record.Quest_UseXBreakerCount >= 50; }
	public override void BeginTracking() { }
	public override void EndTracking() { }

	/// <summary>
	/// For example, a counter of 33 shows "33/50", and IsClear stays false until the counter
	/// reaches 50.
	/// </summary>
	public override string GetProgress()
	{
		var count = DataContainer<Data.Root>.Data.gameData.record.Quest_UseXBreakerCount;
		var max = 50;
		if (count > max) count = max;
		return string.Format("{0}/{1}", count, max);
	}
}
