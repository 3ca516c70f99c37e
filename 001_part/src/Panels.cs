using System;
using DG.Tweening;
using UnityEngine;

// The board's panel kinds (a cell's floor or cover). Their values come from DefaultValueSetter; what they do
// beyond that is the board's part.

/// <summary>
/// The plain floor under a piece.
/// </summary>
public class BasicPanel : PanelDefinition
{
}

/// <summary>
/// A hole: no piece stands on it or crosses it.
/// </summary>
public class EmptyPanel : PanelDefinition
{
	public override bool IsFillable(BoardPanel bp)
	{
		return false;
	}
}

/// <summary>
/// An invisible wall: like a hole, no piece stands on it.
/// </summary>
public class InvisibleObstructionPanel : PanelDefinition
{
	public override bool IsFillable(BoardPanel bp)
	{
		return false;
	}
}

/// <summary>
/// A cage over a piece; the cage goal counts them.
/// </summary>
public class CagePanel : PanelDefinition
{
	/// <summary>
	/// The cages on the board.
	/// </summary>
	public static int TotalCount
	{
		get { return JMFUtils.GM.GetBoards<CagePanel>().Count; }
	}
}

/// <summary>
/// Caramel (the increaser); the increaser goal counts them.
/// </summary>
public class CaramelPanel : PanelDefinition
{
	/// <summary>
	/// The caramel panels on the board.
	/// </summary>
	public static int TotalCount
	{
		get { return JMFUtils.GM.GetBoards<CaramelPanel>().Count; }
	}
}

/// <summary>
/// Coloured icing (the colour blocker); the colour blocker goal counts them.
/// </summary>
public class ColorIcingPanel : PanelDefinition
{
	/// <summary>
	/// The icing panels on the board.
	/// </summary>
	public static int TotalCount
	{
		get { return JMFUtils.GM.GetBoards<ColorIcingPanel>().Count; }
	}
}

/// <summary>
/// A jam jar: it takes pieces of its colour from the cell above (JamJarPump, through the JamJar on the panel's
/// GameObject) and bursts when full.
/// </summary>
public class JamJarPanel : PanelDefinition
{
	const float burstTime = 0.3f;

	/// <summary>The jar fills its cell: no piece stands on it until it bursts.</summary>
	public override bool IsFillable(BoardPanel bp)
	{
		return false;
	}

	/// <summary>The jar takes as many pieces as the panel's durability.</summary>
	protected override void OnPanelCreate(BoardPanel bp)
	{
		JamJar jar = bp.GO.GetComponent<JamJar>() ?? bp.GO.AddComponent<JamJar>();
		jar.Durability = bp.Durability;
		jar.SetSprite();
	}

	/// <summary>
	/// Plays the full jar's burst and then calls onComplete (the pump then removes the panel).
	/// </summary>
	public void DestroyPanel(BoardPanel bp, Action onComplete)
	{
		Transform jar = bp.GO.transform;
		Vector3 scale = jar.localScale;
		Sequence burst = DOTween.Sequence().OnComplete(() => onComplete());
		burst.Insert(0, jar.DOScale(scale * 1.3f, burstTime * 0.5f));
		burst.Insert(burstTime * 0.5f, jar.DOScale(scale, burstTime * 0.5f));
		burst.Play();
	}
}

/// <summary>
/// A cookie cutter: a normal piece of its colour coming from the cell above breaks it (CookieCutterPump).
/// </summary>
public class CookieCutterPanel : PanelDefinition
{
	/// <summary>The cutter fills its cell: no piece stands on it until it breaks.</summary>
	public override bool IsFillable(BoardPanel bp)
	{
		return false;
	}
}

public class ColorChangerPanel : PanelDefinition
{
}

public class FactoryPanel : PanelDefinition
{
}

public class FrostPanel : PanelDefinition
{
}

public class GlazerPanel : PanelDefinition
{
}

public class LandPanel : PanelDefinition
{
}

public class LavaCakePlatePanel : PanelDefinition
{
}

public class LockedChestPanel : PanelDefinition
{
}

public class LockedPanel : PanelDefinition
{
}

public class PancakeFountainPlatePanel : PanelDefinition
{
}

/// <summary>
/// Snow (the fixed multi blocker).
/// </summary>
public class SnowPanel : PanelDefinition
{
}

public class StarFruitTreePanel : PanelDefinition
{
}

public class SwitchPanel : PanelDefinition
{
}
