using PriveLio;
using UnityEngine;

/// <summary>
/// A daily quest: what it asks, what it rewards and how far the player has got. The quests in
/// DailyQuestDefines.cs fill these in; the day's state and the day's reward of each quest are kept
/// in PlayerPrefs under its ID, so that they last between starts.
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

	/// <summary>Today's state: TRACKING until cleared, ACHIEVED when cleared, REWARDED once claimed.</summary>
	public Quest.STATE State
	{
		get { return (Quest.STATE)PlayerPrefs.GetInt("DailyQuest.State." + ID, 0); }
		set
		{
			PlayerPrefs.SetInt("DailyQuest.State." + ID, (int)value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>Which of the reward names is today's; DailyQuestManager draws it each day.</summary>
	public int RewardIndex
	{
		get { return PlayerPrefs.GetInt("DailyQuest.Reward." + ID, 0); }
		set
		{
			PlayerPrefs.SetInt("DailyQuest.Reward." + ID, value);
			PlayerPrefs.Save();
		}
	}

	public int GetCurRewardCount()
	{
		return RewardCount;
	}

	/// <summary>Today's reward item: the drawn one of the names; an index out of the list gives the first.</summary>
	public string GetCurRewardItemName()
	{
		string[] names = RewardItemName.Split('%');
		int index = RewardIndex;
		if (index < 0 || index >= names.Length)
			index = 0;
		return names[index];
	}
}
