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

	/// <summary>A spent cage flies to the cage goal, which then shows the cages left.</summary>
	protected override void OnPanelDestroy(BoardPanel bp, bool isByMatch)
	{
		MissionCollectManager.ins.AnimateGainETC(bp, "Cage", () =>
		{
			if (JMFRelay.OnChangeRemainCage != null) JMFRelay.OnChangeRemainCage(TotalCount);
		});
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

	/// <summary>A spent caramel tells the increaser goal the caramels left.</summary>
	protected override void OnPanelDestroy(BoardPanel bp, bool isByMatch)
	{
		if (JMFRelay.OnChangeRemainCaramel != null) JMFRelay.OnChangeRemainCaramel(TotalCount);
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

	/// <summary>A spent icing flies to the colour blocker goal, which then shows the icings left.</summary>
	protected override void OnPanelDestroy(BoardPanel bp, bool isByMatch)
	{
		MissionCollectManager.ins.AnimateGainColorBlocker(bp, MISSION_TYPE.COLOR_BLOCKER.ToString(), () =>
		{
			if (JMFRelay.OnChangeRemainIcing != null) JMFRelay.OnChangeRemainIcing(TotalCount);
		});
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

/// <summary>
/// Ice over a piece.
/// </summary>
public class FrostPanel : PanelDefinition
{
	/// <summary>The spent ice is crushed.</summary>
	protected override void OnPanelDestroy(BoardPanel bp, bool isByMatch)
	{
		if (Board.OnCrushGlassOrIce != null) Board.OnCrushGlassOrIce(bp.Owner.Position);
	}
}

public class GlazerPanel : PanelDefinition
{
}

public class LandPanel : PanelDefinition
{
}

/// <summary>
/// The lava cake's plate: it takes one hit a turn (GameManager.SetAvailableDestroyForLavaCake).
/// </summary>
public class LavaCakePlatePanel : PanelDefinition
{
	public override int HitPanel(BoardPanel bp, bool isByMatch, bool isShowEffect, int colorIndex)
	{
		return GM.TakeAvailableDestroy(GetType()) ? base.HitPanel(bp, isByMatch, isShowEffect, colorIndex) : 0;
	}
}

public class LockedChestPanel : PanelDefinition
{
}

public class LockedPanel : PanelDefinition
{
}

/// <summary>
/// The pancake fountain's plate: it takes one hit a turn (GameManager.SetAvailableDestroyForPancakeFountain).
/// </summary>
public class PancakeFountainPlatePanel : PanelDefinition
{
	public override int HitPanel(BoardPanel bp, bool isByMatch, bool isShowEffect, int colorIndex)
	{
		return GM.TakeAvailableDestroy(GetType()) ? base.HitPanel(bp, isByMatch, isShowEffect, colorIndex) : 0;
	}
}

/// <summary>
/// Snow (the fixed multi blocker); the fixed multi blocker goal counts the spent ones.
/// </summary>
public class SnowPanel : PanelDefinition
{
	protected override void OnPanelDestroy(BoardPanel bp, bool isByMatch)
	{
		MissionCollectManager.ins.CollectFixedMultiBlocker(bp.Owner.Position);
	}
}

public class StarFruitTreePanel : PanelDefinition
{
}

public class SwitchPanel : PanelDefinition
{
}
