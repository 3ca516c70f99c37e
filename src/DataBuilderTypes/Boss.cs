namespace DataBuilderTypes
{
	/// <summary>
	/// The boss of the boss level being played; type picks its picture (MissionHelper.GetBossSpriteName).
	/// The play scene sets Current when it builds a boss level; until then it is the first boss.
	/// </summary>
	public class Boss
	{
		public static Boss Current { get; set; } = new Boss();

		public int type;
	}
}
