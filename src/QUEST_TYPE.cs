/// <summary>
/// The kind of a quest row on the world map: the daily quests are the normal ones.
/// </summary>
public enum QUEST_TYPE
{
	NORMAL,
}
