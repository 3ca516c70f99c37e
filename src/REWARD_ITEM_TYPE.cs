/// <summary>The kinds of item that a reward gives.</summary>
public enum REWARD_ITEM_TYPE
{
	HAMMER,
}
