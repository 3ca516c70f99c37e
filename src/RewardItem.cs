/// <summary>A reward for the reward popup: which item and how many, its title and text, and where it comes from.</summary>
public class RewardItem
{
	public REWARD_ITEM_TYPE Type;
	public int Count;
	public string Title;
	public string Description;
	public string From;
}
