using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// An IN portal: instead of a piece from the cell above, the cell takes the piece that stands on its
/// OUT portal (PortalB). The OUT and IN portals pair up in the layout's order (rows from the top, left
/// to right): the first OUT feeds the first IN. Nothing damages a portal.
/// </summary>
public class PortalA : PanelDefinition
{
	/// <summary>The OUT portal that feeds this IN portal, or null when it has none.</summary>
	public static Board GetOut(Board bdIn)
	{
		List<Board> ins = InLayoutOrder<PortalA>();
		List<Board> outs = InLayoutOrder<PortalB>();
		int index = ins.IndexOf(bdIn);
		return index >= 0 && index < outs.Count ? outs[index] : null;
	}

	static List<Board> InLayoutOrder<T>()
	{
		return JMFUtils.GM.GetBoards<T>().OrderByDescending(bd => bd.Y).ThenBy(bd => bd.X).ToList();
	}

	public override bool IsDestroyable(BoardPanel bp)
	{
		return false;
	}

	protected override void OnPanelCreate(BoardPanel bp)
	{
		Spin(bp, false);
	}

	/// <summary>Marks the portal's GameObject as a portal whose icon turns (the OUT one the other way).</summary>
	internal static void Spin(BoardPanel bp, bool isReverse)
	{
		if (bp.GO.GetComponent<Portal>() == null) bp.GO.AddComponent<Portal>();
		PortalAnimation spin = bp.GO.GetComponent<PortalAnimation>();
		if (spin == null) spin = bp.GO.AddComponent<PortalAnimation>();
		spin.icon = bp.GO.transform;
		spin.isReverse = isReverse;
	}
}

/// <summary>
/// An OUT portal: the piece on it leaves the board here and comes in at its IN portal (PortalA).
/// </summary>
public class PortalB : PanelDefinition
{
	public override bool IsDestroyable(BoardPanel bp)
	{
		return false;
	}

	protected override void OnPanelCreate(BoardPanel bp)
	{
		PortalA.Spin(bp, true);
	}
}
