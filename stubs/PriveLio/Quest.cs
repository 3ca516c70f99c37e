// Replacement for PriveLio's quest: the states that a quest goes through.
namespace PriveLio
{
	public class Quest
	{
		/// <summary>TRACKING (the first, what a quest with no state kept is), ACHIEVED when cleared, REWARDED once claimed.</summary>
		public enum STATE
		{
			TRACKING,
			ACHIEVED,
			REWARDED,
		}
	}
}
