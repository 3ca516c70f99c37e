// The creator panels: cells that make pieces of their kind; their values come from DefaultValueSetter.

public class CreatorPanel : PanelDefinition
{
}

/// <summary>
/// BoardPanel.TypeOf reads the kind from the class name: "CreatorPiecePanel" loses "Panel" and is
/// upper-cased to CREATORPIECE; a name with no matching PANELTYPE gives the enum's default.
/// </summary>
public class CreatorPiecePanel : PanelDefinition
{
}

public class CreatorPieceGlassPanel : PanelDefinition
{
}

public class CreatorBombPanel : PanelDefinition
{
}

public class CreatorSpiralPanel : PanelDefinition
{
}

public class CreatorSpiralBombPanel : PanelDefinition
{
}

public class CreatorIcecreamPanel : PanelDefinition
{
}

public class CreatorIcecreamBombPanel : PanelDefinition
{
}

public class CreatorIcecreamSpiralPanel : PanelDefinition
{
}

public class CreatorChestKeyPanel : PanelDefinition
{
}

public class CreatorBombChestKeyPanel : PanelDefinition
{
}

public class CreatorMacaroonPanel : PanelDefinition
{
}

public class CreatorMacaroonIcecreamPanel : PanelDefinition
{
}

/// <summary>
/// The class name is also the pool item BoardPanel asks BMPool for, unless the definition has no
/// skin.
/// </summary>
public class CreatorMacaroonBombPanel : PanelDefinition
{
}
