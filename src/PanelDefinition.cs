using UnityEngine;

/// <summary>
/// One kind of panel (the cell's floor or cover). A component beside the GameManager holds the
/// kind's values (filled by DefaultValueSetter) and its behaviour; every BoardPanel of the kind
/// points at it. By default a panel holds a piece, lets it fall and swap unless it is a front panel
/// that still has durability (a cover), and is destroyable while its durability is 0 or more.
/// Kinds that hold no piece at all (EmptyPanel, InvisibleObstructionPanel) override IsFillable.
/// </summary>
public class PanelDefinition : MonoBehaviour
{
	public bool isFront;
	public bool hasNoSkin;
	public bool hasDefaultPanel;

	public int destroyScore;

	public string[] imageNames;

	protected GameManager GM { get { return JMFUtils.GM; } }

	/// <summary>The panel's sprite for its durability (one sprite a stage, the last one for the rest).</summary>
	public virtual string GetImageName(BoardPanel bp)
	{
		if (imageNames == null || imageNames.Length == 0) return string.Empty;
		return imageNames[Mathf.Clamp(bp.Durability, 0, imageNames.Length - 1)];
	}

	/// <summary>Whether a piece can stand on the cell (false: a hole that pieces neither fill nor cross).</summary>
	public virtual bool IsFillable(BoardPanel bp)
	{
		return true;
	}

	/// <summary>Whether the piece on the cell may fall out of it or be swapped.</summary>
	public virtual bool IsStealable(BoardPanel bp)
	{
		return !isFront || bp.Durability < 0;
	}

	/// <summary>Whether the piece on the cell takes part in matches.</summary>
	public virtual bool IsMatchable(BoardPanel bp)
	{
		return true;
	}

	/// <summary>Whether a hit on the cell damages the panel.</summary>
	public virtual bool IsDestroyable(BoardPanel bp)
	{
		return bp.Durability >= 0;
	}

	/// <summary>A hit that reaches the panel: it takes one hit (BoardPanel.Destroy) and gives its destroyScore.</summary>
	public virtual int HitPanel(BoardPanel bp, bool isByMatch, bool isShowEffect, int colorIndex)
	{
		bp.Destroy(isByMatch, isShowEffect, colorIndex, null);
		return destroyScore;
	}

	internal void PanelCreated(BoardPanel bp)
	{
		OnPanelCreate(bp);
	}

	internal void PanelDestroyed(BoardPanel bp, bool isByMatch)
	{
		OnPanelDestroy(bp, isByMatch);
	}

	/// <summary>Called when a panel of this kind is put on a cell (its GO, durability and colour are set).</summary>
	protected virtual void OnPanelCreate(BoardPanel bp)
	{
	}

	/// <summary>Called when a panel of this kind has been removed from its cell (its last durability is gone; the cell has a basic panel now).</summary>
	protected virtual void OnPanelDestroy(BoardPanel bp, bool isByMatch)
	{
	}
}
