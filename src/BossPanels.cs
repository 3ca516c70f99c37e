// The boss's panels (a boss level's goal is to break them); their values come from DefaultValueSetter.

public class BossWitchPanel : PanelDefinition
{
}

/// <summary>
/// A cell of the boss (Boss1Panel … Boss6Panel, one kind a boss type): no piece stands on it, every
/// hit on it costs the boss one health (GameManager.HitBoss), and its durability is the boss's health.
/// </summary>
public abstract class BossPanel : PanelDefinition
{
	/// <summary>The boss's type, counted from 0 (MissionHelper.GetBossSpriteName).</summary>
	public abstract int BossType { get; }

	public override bool IsFillable(BoardPanel bp)
	{
		return false;
	}
}

public class Boss1Panel : BossPanel
{
	public override int BossType { get { return 0; } }
}

public class Boss2Panel : BossPanel
{
	public override int BossType { get { return 1; } }
}

public class Boss3Panel : BossPanel
{
	public override int BossType { get { return 2; } }
}

public class Boss4Panel : BossPanel
{
	public override int BossType { get { return 3; } }
}

public class Boss5Panel : BossPanel
{
	public override int BossType { get { return 4; } }
}

public class Boss6Panel : BossPanel
{
	public override int BossType { get { return 5; } }
}

/// <summary>
/// The boss's cave, hit as part of the boss.
/// </summary>
public class CavePanel : PanelDefinition
{
}
