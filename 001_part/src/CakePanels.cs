using UnityEngine;

// The panels that cover several cells or hold several parts: cakes (2x2, in quarters A top-left, B top-right,
// C bottom-left, D bottom-right), burst cakes (the same) and colour pies.

public class CakePanelA : PanelDefinition
{
}

public class CakePanelB : PanelDefinition
{
}

public class CakePanelC : PanelDefinition
{
}

public class CakePanelD : PanelDefinition
{
}

/// <summary>
/// A burst cake quarter; the four quarters make one cake.
/// </summary>
public abstract class BurstCakePanel : PanelDefinition
{
	/// <summary>
	/// The cell of the cake's A quarter (top left), which stands for the whole cake.
	/// </summary>
	public Board GetRootCake(BoardPanel bp)
	{
		Board root = bp.Owner;
		if (this is BurstCakePanelB || this is BurstCakePanelD) root = root.Left;
		if (this is BurstCakePanelC || this is BurstCakePanelD) root = root.Top;
		return root;
	}
}

public class BurstCakePanelA : BurstCakePanel
{
}

public class BurstCakePanelB : BurstCakePanel
{
}

public class BurstCakePanelC : BurstCakePanel
{
}

public class BurstCakePanelD : BurstCakePanel
{
}

/// <summary>
/// A colour pie (the multi colour blocker), with a slice for each of the level's colours; every hit fills one.
/// PiePump bursts it when the last is filled, and the burst reaches the cells around it.
/// </summary>
public abstract class ColorPiePanel : PanelDefinition
{
	/// <summary>
	/// Whether every slice is filled: its durability is spent, but it is still there.
	/// </summary>
	public bool IsExplodable(BoardPanel bp)
	{
		return bp.Durability == 0;
	}

	/// <summary>A filled pie takes no more hits: PiePump bursts it.</summary>
	public override bool IsDestroyable(BoardPanel bp)
	{
		return bp.Durability > 0;
	}

	public void ShowRainbowEffect(Board bd)
	{
		EffectManager.ins.ShowRainbowRainbowEffect(bd.Position);
	}
}

/// <summary>
/// The pie of a five-colour level.
/// </summary>
public class ColorPie5 : ColorPiePanel
{
}

/// <summary>
/// The pie of a six-colour level.
/// </summary>
public class ColorPie6 : ColorPiePanel
{
}
