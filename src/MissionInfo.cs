using System;

/// <summary>
/// One goal of the current level, as Mission lists it: its type and whether it is met. A normal block
/// goal also knows its colour (BLOCK_RED is colour 0).
/// </summary>
public class MissionInfo
{
	public MISSION_TYPE missionType;
	public bool isNormalBlock;
	public int normalBlockIndex = -1;
	public bool isCleared;

	public MissionInfo(MISSION_TYPE missionType, bool isNormalBlock)
	{
		this.missionType = missionType;
		this.isNormalBlock = isNormalBlock;
		if (isNormalBlock)
		{
			normalBlockIndex = (int)Enum.Parse(typeof(COLOR_TYPE), missionType.ToString().Substring("BLOCK_".Length));
		}
	}
}
