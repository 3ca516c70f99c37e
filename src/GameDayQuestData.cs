/// <summary>
/// The day's quest counters that one play adds to.
/// </summary>
public class GameDayQuestData
{
	public int Quest_UseBoostergaugeCount;
	public int Quest_UseBoostergaugeCount_Singular;
	public int Quest_UseLineBreakerCount;
	public int Quest_UsePilotfishCount;
}
