using UnityEngine;

// The panels that cover several cells or hold several parts: cakes (2x2, in quarters A top-left, B top-right,
// C bottom-left, D bottom-right), burst cakes (the same) and colour pies.

/// <summary>
/// A cake: its four quarters stand as one. A hit on any quarter is a hit on the whole cake (all four take it),
/// and the spent cake goes with its four quarters and counts down its goal (CakeCount or BurstCakeCount).
/// </summary>
public abstract class CakePanel : PanelDefinition
{
	/// <summary>
	/// The cell of the cake's A quarter (top left), which stands for the whole cake.
	/// </summary>
	public Board GetRootCake(BoardPanel bp)
	{
		Board root = bp.Owner;
		if (this is BurstCakePanelB || this is BurstCakePanelD || this is CakePanelB || this is CakePanelD) root = root.Left;
		if (this is BurstCakePanelC || this is BurstCakePanelD || this is CakePanelC || this is CakePanelD) root = root.Top;
		return root;
	}

	public override int HitPanel(BoardPanel bp, bool isByMatch, bool isShowEffect, int colorIndex)
	{
		Board root = GetRootCake(bp);
		foreach (Board quarter in new[] { root, root.Right, root.Bottom, root.Bottom.Right })
		{
			quarter.Panel.Destroy(isByMatch, isShowEffect, colorIndex, null);
		}
		return destroyScore;
	}

	/// <summary>The A quarter, spent, counts the cake down and flies it to the goal.</summary>
	protected override void OnPanelDestroy(BoardPanel bp, bool isByMatch)
	{
		if (this is BurstCakePanelA)
		{
			int remainCount = --GM.BurstCakeCount;
			MissionCollectManager.ins.AnimateGainETC(bp, "BurstCake", () =>
			{
				if (JMFRelay.OnChangeRemainBurstCake != null) JMFRelay.OnChangeRemainBurstCake(remainCount);
			});
		}
		else if (this is CakePanelA)
		{
			int remainCount = --GM.CakeCount;
			MissionCollectManager.ins.AnimateGainETC(bp, "Cake", () =>
			{
				if (JMFRelay.OnChangeRemainCake != null) JMFRelay.OnChangeRemainCake(remainCount);
			});
		}
	}
}

public class CakePanelA : CakePanel
{
}

public class CakePanelB : CakePanel
{
}

public class CakePanelC : CakePanel
{
}

public class CakePanelD : CakePanel
{
}

/// <summary>
/// A burst cake quarter; the four quarters make one cake.
/// </summary>
public abstract class BurstCakePanel : CakePanel
{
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

	/// <summary>A hit fills a slice; the pie's score comes with its burst (PiePump).</summary>
	public override int HitPanel(BoardPanel bp, bool isByMatch, bool isShowEffect, int colorIndex)
	{
		base.HitPanel(bp, isByMatch, isShowEffect, colorIndex);
		return 0;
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
