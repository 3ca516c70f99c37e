// The boss's panels (a boss level's goal is to break them); their values come from DefaultValueSetter.

public class BossWitchPanel : PanelDefinition
{
}

public class Boss1Panel : PanelDefinition
{
}

public class Boss2Panel : PanelDefinition
{
}

public class Boss3Panel : PanelDefinition
{
}

public class Boss4Panel : PanelDefinition
{
}

public class Boss5Panel : PanelDefinition
{
}

public class Boss6Panel : PanelDefinition
{
}

/// <summary>
/// The boss's cave, hit as part of the boss.
/// </summary>
public class CavePanel : PanelDefinition
{
}
