/// <summary>
/// A daily quest: what it asks, what it rewards and how far the player has got. The quests in
/// DailyQuestDefines.cs fill these in; the rest of the class comes with the daily quests.
/// </summary>
public abstract class DailyQuest
{
	/// <summary>The difficulty tier (0, 1 or 2).</summary>
	public abstract int GroupIndex { get; }
	/// <summary>The kind of quest, shared by its tiers.</summary>
	public abstract int Index { get; }

	public abstract string Title { get; }
	public abstract string Description { get; }

	/// <summary>Reward item names joined by '%'.</summary>
	public abstract string RewardItemName { get; }
	public abstract int RewardCount { get; }
	public abstract string ID { get; }
	/// <summary>The name of the icon that shows what the quest needs.</summary>
	public abstract string NeedsName { get; }

	public abstract bool IsClear();
	public abstract void BeginTracking();
	public abstract void EndTracking();
	/// <summary>"done/goal", done clamped at the goal.</summary>
	public abstract string GetProgress();
}
