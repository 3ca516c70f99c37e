using UnityEngine;

/// <summary>
/// The goal slots' sprite names, one rule per kind of goal, and their layout. The blocker, normal block
/// and sinker names are the pieces' own image names, so a collected piece's upper-cased image name is
/// the key of its slot.
/// </summary>
public static class MissionHelper
{
	public static string GetBlockerSpriteName(BLOCKER_TYPE type)
	{
		if (type == BLOCKER_TYPE.CHANGER_TO_NORMALBLOCK)
		{
			return "changertonormalblock";
		}
		return type.ToString().ToLower();
	}

	public static string GetNormalBlockSpriteName(int colorIndex)
	{
		return "block_" + ((COLOR_TYPE)colorIndex).ToString().ToLower();
	}

	public static string GetSinkerSpriteName(SINKER_TYPE type)
	{
		return type.ToString().ToLower();
	}

	public static string GetBoosterSpriteName(SJ_COMBINE_TYPE type)
	{
		return "icon_goal_" + type.ToString().ToLower();
	}

	/// <summary>
	/// Boss types count from 0, their icons from 1.
	/// </summary>
	public static string GetBossSpriteName(int bossType)
	{
		return "icon_goal_boss" + (bossType + 1);
	}

	/// <summary>
	/// Centres the first count slots in a row, gap apart, and hides the slots after them.
	/// </summary>
	public static void SetMissionPosition(GameObject[] targets, int count, float gap)
	{
		for (int i = 0; i < targets.Length; i++)
		{
			if (i >= count)
			{
				targets[i].SetActive(false);
				continue;
			}
			Vector3 pos = targets[i].transform.localPosition;
			pos.x = (i - (count - 1) / 2f) * gap;
			targets[i].transform.localPosition = pos;
		}
	}
}
