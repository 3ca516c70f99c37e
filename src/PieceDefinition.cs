using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One kind of piece. A component beside the GameManager holds the kind's values (filled by
/// DefaultValueSetter) and its behaviour; every GamePiece of the kind points at it. Subclasses
/// override the virtuals: the base kind does not form from a match (GetMatchedBoards is empty), is
/// destroyed by a hit for its destroyScore and has no power.
/// </summary>
public class PieceDefinition : MonoBehaviour
{
	public int createScore;
	public int destroyScore;

	public bool isFallable;
	public bool isMatchable;
	public bool ignoreShuffle;

	public bool isDestroyable;
	public bool isSlidableSide;
	public bool isSplashHitable;

	public bool hasMatchCondition;
	public bool hasPerformPower;

	public float retainmentTime;
	public float destroyStartDelay;
	public float startDelay;
	public float sequenceDelay;
	public float effectTime;

	public string[] imageNames;

	protected GameManager GM { get { return JMFUtils.GM; } }

	/// <summary>The sprite of a piece of this kind in the given colour (kinds with one sprite ignore the colour).</summary>
	public virtual string GetImageName(int colorIndex)
	{
		if (imageNames == null || imageNames.Length == 0) return string.Empty;
		return imageNames[Mathf.Clamp(colorIndex, 0, imageNames.Length - 1)];
	}

	internal void PieceCreated(GamePiece gp)
	{
		OnPieceCreate(gp);
	}

	internal int PieceDestroyed(GamePiece gp, bool isByMatch)
	{
		return OnPieceDestroy(gp, isByMatch);
	}

	/// <summary>Called when a piece of this kind is put on the board (its GO and colour are set).</summary>
	protected virtual void OnPieceCreate(GamePiece gp)
	{
	}

	/// <summary>Called when a piece of this kind is destroyed; returns the score it gives. A shaded layer under it loses one life and gives its bonus (as VerticalPiece does).</summary>
	protected virtual int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		int score = destroyScore;
		if (gp.Owner.ShadedDurability >= 0)
		{
			gp.Owner.ShadedDurability--;
			score += GM.backlayersScore;
		}
		return score;
	}

	/// <summary>
	/// The linked boards (row list linkX, column list linkY, both without the origin) that make this
	/// kind; empty when they don't.
	/// </summary>
	public virtual List<Board> GetMatchedBoards(List<Board> linkX, List<Board> linkY)
	{
		return new List<Board>();
	}

	/// <summary>
	/// Tries to form this kind from a match at bd. By default, when GetMatchedBoards is not empty,
	/// the origin is hit and a piece of this kind in its colour takes its place; the caller hits the
	/// linked boards.
	/// </summary>
	public virtual bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, List<Board> linkSquare, out int score)
	{
		score = 0;
		if (GetMatchedBoards(linkX, linkY).Count == 0) return false;

		Board origin = bd;
		int colorIndex = bd.ColorIndex;
		score = createScore;
		score += bd.Hit(true, true, () => origin.ResetPiece(this, colorIndex));
		return true;
	}

	/// <summary>Shows the piece's destroy effect and returns how long it lasts.</summary>
	public virtual float ShowDestroyEffect(GamePiece gp, PieceDefinition hitPD)
	{
		return effectTime;
	}

	/// <summary>The piece's own power when it is destroyed (special pieces).</summary>
	public virtual void PerformPower(GamePiece gp)
	{
	}

	/// <summary>Whether a swap of this piece with the other fires a combination power.</summary>
	public virtual bool IsCombinable(GamePiece gp, GamePiece other)
	{
		return false;
	}

	/// <summary>Fires the combination of two swapped pieces; returns the delay before the board goes on.</summary>
	public virtual float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		return 0f;
	}
}
