using System;
using System.Collections.Generic;
using PriveLio;
using UnityEngine;

/// <summary>
/// Today's daily quests: one of each difficulty tier (GroupIndex), drawn from the quests defined in
/// DailyQuestDefines.cs, and drawn again each day at midnight. The day and its quests are kept in
/// PlayerPrefs, so that the quests and their states last between starts.
/// </summary>
public class DailyQuestManager
{
	const string DateKey = "DailyQuest.Date";
	const string QuestsKey = "DailyQuest.Today";
	// QuestBoss keeps its state under this key; a new day starts the boss again.
	const string BossKey = "QUEST_BOSS";
	const int GroupCount = 3;

	static readonly DailyQuestManager instance = new DailyQuestManager();

	public static DailyQuestManager Instance
	{
		get { return instance; }
	}

	/// <summary>Every quest that DailyQuestDefines.cs defines.</summary>
	static DailyQuest[] Defined()
	{
		return new DailyQuest[] {
			new Yellow40pieces(), new Yellow80pieces(), new Yellow120pieces(),
			new XBreaker10(), new XBreaker15(), new XBreaker20(),
		};
	}

	static string Today()
	{
		return DateTime.Today.ToString("yyyyMMdd");
	}

	/// <summary>Today's quests, the easiest first.</summary>
	public static IEnumerable<DailyQuest> DailyQuests
	{
		get
		{
			Instance.RefreshDailyQuest();
			return Stored();
		}
	}

	static List<DailyQuest> Stored()
	{
		var quests = new List<DailyQuest>();
		var ids = PlayerPrefs.GetString(QuestsKey, "").Split(',');
		foreach (var id in ids)
		{
			foreach (var quest in Defined())
			{
				if (quest.ID == id)
					quests.Add(quest);
			}
		}
		return quests;
	}

	/// <summary>The time left until the quests are drawn again.</summary>
	public static TimeSpan RemainTime
	{
		get { return DateTime.Today.AddDays(1) - DateTime.Now; }
	}

	/// <summary>Today's quests that are cleared and not yet claimed.</summary>
	public static int AchievedCount
	{
		get
		{
			int count = 0;
			foreach (var quest in DailyQuests)
			{
				if (quest.State == Quest.STATE.ACHIEVED || (quest.State == Quest.STATE.TRACKING && quest.IsClear()))
					count++;
			}
			return count;
		}
	}

	/// <summary>Today's quests whose reward was claimed.</summary>
	public static int RewardedCount
	{
		get
		{
			int count = 0;
			foreach (var quest in DailyQuests)
			{
				if (quest.State == Quest.STATE.REWARDED)
					count++;
			}
			return count;
		}
	}

	/// <summary>
	/// On a new day (or with no quests kept) draws today's quests: the same draw all day, tracking,
	/// each with its reward drawn from its list. The quest counters of the record and the quest boss
	/// start again when a day's quests end.
	/// </summary>
	public void RefreshDailyQuest()
	{
		string today = Today();
		bool hadDay = PlayerPrefs.HasKey(DateKey);
		if (PlayerPrefs.GetString(DateKey, "") == today && Stored().Count == GroupCount)
			return;

		foreach (var quest in Stored())
			quest.EndTracking();

		var random = new System.Random(int.Parse(today));
		var ids = new List<string>();
		for (int group = 0; group < GroupCount; group++)
		{
			var tier = Array.FindAll(Defined(), q => q.GroupIndex == group);
			var quest = tier[random.Next(tier.Length)];
			quest.State = Quest.STATE.TRACKING;
			quest.RewardIndex = random.Next(quest.RewardItemName.Split('%').Length);
			quest.BeginTracking();
			ids.Add(quest.ID);
		}

		if (hadDay)
		{
			var record = DataContainer<Data.Root>.Data.gameData.record;
			record.Quest_YellowPieceCount = 0;
			record.Quest_UseXBreakerCount = 0;
			DataContainer<Data.Root>.Data.gameData.SaveContext();
			PlayerPrefs.SetInt(BossKey, (int)Quest.STATE.TRACKING);
		}

		PlayerPrefs.SetString(DateKey, today);
		PlayerPrefs.SetString(QuestsKey, string.Join(",", ids.ToArray()));
		PlayerPrefs.Save();
	}
}
