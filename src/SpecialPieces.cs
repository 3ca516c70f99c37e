using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The special pieces that a match or an offer makes (beside VerticalPiece and TwotwoPiece); their values come
// from DefaultValueSetter.

/// <summary>
/// What the match-made special pieces share: forming in place of the match's origin, hitting cells one after
/// another as VerticalPiece does, the SpecialEffect2 lines and bombs, and running a combination on the cell
/// the dragged piece came to (both pieces leave, their destroy scores are paid once).
/// </summary>
public abstract class SpecialPiece : PieceDefinition
{
	/// <summary>
	/// Set when a combination with another special piece runs this piece's power instead of its own effect;
	/// the next power it skips clears it.
	/// </summary>
	public bool doNotShowEffect;

	protected abstract SJ_COMBINE_TYPE CombineType { get; }

	/// <summary>Whether the match at bd makes this kind.</summary>
	protected abstract bool IsShape(Board bd, List<Board> linkX, List<Board> linkY);

	/// <summary>This piece's own power at bd.</summary>
	protected abstract void Fire(Board bd, int colorIndex);

	protected override void OnPieceCreate(GamePiece gp)
	{
		if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY)
		{
			BMSoundHelper.Play("4m", false, 1);
		}
		doNotShowEffect = false;
	}

	public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, List<Board> linkSquare, out int score)
	{
		score = 0;
		if (!IsShape(bd, linkX, linkY)) return false;

		Board origin = bd;
		PieceDefinition originPD = bd.PD;
		int colorIndex = bd.ColorIndex;
		score = createScore;
		score += bd.Hit(true, true, () =>
		{
			// A mystery piece is not replaced by the booster, but the effect still plays.
			if (!(originPD is MysteryPiece))
			{
				origin.ResetPiece(this, colorIndex);
			}
			if (origin.Piece != null)
			{
				EffectManager.ins.ShowLinkEffect(origin.Piece.GO, origin.Position, "MakeLineBreakerV", 0.5f);
			}
		});
		return true;
	}

	public override void PerformPower(GamePiece gp)
	{
		if (doNotShowEffect)
		{
			doNotShowEffect = false;
			return;
		}
		Fire(gp.Owner, gp.ColorIndex);
		MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, CombineType);
	}

	/// <summary>Whether bd lies between two of the linked boards (the middle of a line), not at an end.</summary>
	protected static bool IsBetween(Board bd, List<Board> linked)
	{
		return linked.Exists(b => b.X < bd.X || b.Y < bd.Y) && linked.Exists(b => b.X > bd.X || b.Y > bd.Y);
	}

	/// <summary>
	/// Hits the boards in order, each sequenceDelay after the one before; a land panel is broken instead,
	/// a penguin is passed over and an absorber stops the line.
	/// </summary>
	protected void HitInSequence(List<Board> boards, Board bd, float delay)
	{
		for (int i = 0; i < boards.Count; ++i)
		{
			if (boards[i].Panel.PND is LandPanel)
			{
				boards[i].Panel.Destroy(false, true, -1, null);
				continue;
			}
			if (boards[i].Piece != null && boards[i].Piece.PD is PenguinPiece) continue;

			bool absorber = boards[i].PD is BoosterEffectAbsorberPiece;
			boards[i].Hit(startDelay + delay * i, this, bd.PT, bd.ColorIndex);
			if (absorber) break;
		}
	}

	/// <summary>Hits the lines from bd toward each of the directions.</summary>
	protected void HitLines(Board bd, params JMF_DIRECTION[] directions)
	{
		foreach (JMF_DIRECTION dir in directions)
		{
			HitInSequence(bd.GetBoardsInDirection(dir, -1), bd, sequenceDelay);
		}
	}

	/// <summary>Hits every board at once (after startDelay).</summary>
	protected void HitAll(List<Board> boards, Board bd)
	{
		HitInSequence(boards, bd, 0f);
	}

	/// <summary>The SpecialEffect2 line and bomb effect at bd, given back to the pool when it is over.</summary>
	protected static SpecialEffect2 ShowSpecialEffect(Board bd)
	{
		SpecialEffect2 effect = BMPool.GetItem<SpecialEffect2>("SpecialEffect2", EffectManager.ins.transform);
		effect.transform.position = new Vector3(bd.Position.x, bd.Position.y, -50f);
		EffectManager.ins.StartCoroutine(EffectManager.ins.Recycle(effect.gameObject, 2f));
		return effect;
	}

	public override bool IsCombinable(GamePiece gp, GamePiece other)
	{
		return other.PD is HorizontalPiece || other.PD is VerticalPiece || other.PD is BombPiece || other.PD is XPiece
			|| other.PD is TwotwoPiece || other.PD is SpecialFive;
	}

	public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		if (other.PD is TwotwoPiece)
		{
			// The pilot fish carries this piece's power: it flies with the matching combo type.
			doNotShowEffect = true;
			gp.Owner.Hit();
			(other.PD as TwotwoPiece).comboType = TwotwoComboType;
			other.Owner.Hit();
			return startDelay;
		}
		if (!OwnsCombination(other.PD))
		{
			return other.PD.PerformCombinationPower(from, to, other, gp);
		}

		// A normal piece stays to be hit with the rest of its colour (SpecialFive.Combine), and scores by that hit.
		bool hitOther = other.PD is NormalPiece;
		if (!hitOther) from.RemovePiece(startDelay);
		to.RemovePiece(startDelay);
		Combine(to, gp, other);
		MissionCollectManager.ins.CollectBoosterBlock(to, gp.PD, CombineType);
		GM.IncreaseScore(gp.PD.destroyScore + (hitOther ? 0 : other.PD.destroyScore), to.PT, gp.ColorIndex);
		return startDelay;
	}

	protected abstract TwotwoPiece.Combination_type TwotwoComboType { get; }

	/// <summary>Whether this kind's table holds the pair; else the other kind's table runs it.</summary>
	protected abstract bool OwnsCombination(PieceDefinition other);

	/// <summary>The pair's combined power at the cell the dragged piece came to.</summary>
	protected abstract void Combine(Board to, GamePiece gp, GamePiece other);
}

/// <summary>
/// Horizontal line booster, VerticalPiece's mirror: made from a vertical run of four or more, it fires left
/// and right along its own row.
/// </summary>
public class HorizontalPiece : SpecialPiece
{
	protected override SJ_COMBINE_TYPE CombineType { get { return SJ_COMBINE_TYPE.LINE; } }
	protected override TwotwoPiece.Combination_type TwotwoComboType { get { return TwotwoPiece.Combination_type.H_; } }

	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		JMFUtils.GM.gameDayQuestData.Quest_UseLineBreakerCount++;
		return base.OnPieceDestroy(gp, isByMatch);
	}

	public override List<Board> GetMatchedBoards(List<Board> linkX, List<Board> linkY)
	{
		return linkY.Count >= 3 ? linkY : new List<Board>();
	}

	protected override bool IsShape(Board bd, List<Board> linkX, List<Board> linkY)
	{
		return linkY.Count >= 3;
	}

	protected override void Fire(Board bd, int colorIndex)
	{
		EffectManager.ins.ShowHorizontalLineEffect(new Vector3(bd.Position.x, bd.Position.y, -25f), colorIndex, false);
		HitLines(bd, JMF_DIRECTION.LEFT, JMF_DIRECTION.RIGHT);
		BMSoundHelper.Play("line", false, 1);
	}

	protected override bool OwnsCombination(PieceDefinition other)
	{
		return other is HorizontalPiece || other is VerticalPiece;
	}

	/// <summary>Two line pieces: the row and the column of the cell.</summary>
	protected override void Combine(Board to, GamePiece gp, GamePiece other)
	{
		ShowSpecialEffect(to).ShowEffectCrossLineX(Mathf.Max(gp.ColorIndex, 0));
		HitLines(to, JMF_DIRECTION.LEFT, JMF_DIRECTION.RIGHT, JMF_DIRECTION.UP, JMF_DIRECTION.DOWN);
		MissionCollectManager.ins.CollectBoosterBlock(to, gp.PD, SJ_COMBINE_TYPE.LINES);
	}
}

/// <summary>
/// Bomb booster: made from an L-shaped match (the origin at the end of a row and of a column of three or
/// more), it hits the cells within two steps around it.
/// </summary>
public class BombPiece : SpecialPiece
{
	protected override SJ_COMBINE_TYPE CombineType { get { return SJ_COMBINE_TYPE.BOMB; } }
	protected override TwotwoPiece.Combination_type TwotwoComboType { get { return TwotwoPiece.Combination_type.BOMB_; } }

	protected override bool IsShape(Board bd, List<Board> linkX, List<Board> linkY)
	{
		return linkX.Count >= 2 && linkY.Count >= 2 && !IsBetween(bd, linkX) && !IsBetween(bd, linkY);
	}

	protected override void Fire(Board bd, int colorIndex)
	{
		EffectManager.ins.ColorCrushBomb(bd.Position, Mathf.Max(colorIndex, 0));
		HitAll(bd.GetRhombusBoardsFromDistance(2), bd);
		BMSoundHelper.Play("bomb", false, 1);
	}

	protected override bool OwnsCombination(PieceDefinition other)
	{
		return other is BombPiece || other is HorizontalPiece || other is VerticalPiece || other is XPiece;
	}

	/// <summary>
	/// Bomb and bomb: the cells within four steps. Bomb and a line piece: the three rows and three columns
	/// through the cell. Bomb and X: the diagonals of the cell and the bomb's own area.
	/// </summary>
	protected override void Combine(Board to, GamePiece gp, GamePiece other)
	{
		int colorIndex = Mathf.Max(gp.ColorIndex, 0);
		if (other.PD is BombPiece)
		{
			ShowSpecialEffect(to).ShowEffectBomb();
			HitAll(to.GetRhombusBoardsFromDistance(4), to);
		}
		else if (other.PD is XPiece)
		{
			ShowSpecialEffect(to).ShowEffectX(colorIndex);
			EffectManager.ins.ColorCrushBomb(to.Position, colorIndex);
			HitAll(to.GetRhombusBoardsFromDistance(2), to);
			HitLines(to, JMF_DIRECTION.UPLEFT, JMF_DIRECTION.UPRIGHT, JMF_DIRECTION.DOWNLEFT, JMF_DIRECTION.DOWNRIGHT);
		}
		else
		{
			ShowSpecialEffect(to).ShowEffectLineBomb(colorIndex);
			List<Board> cross = new List<Board>();
			foreach (Board bd in GM.Boards)
			{
				if (bd != to && (Mathf.Abs(bd.X - to.X) <= 1 || Mathf.Abs(bd.Y - to.Y) <= 1)) cross.Add(bd);
			}
			HitAll(cross, to);
		}
		BMSoundHelper.Play("bomb", false, 1);
	}
}

/// <summary>
/// X booster: made from a T-shaped match (the origin in the middle of one of its two lines), it fires
/// along its four diagonals.
/// </summary>
public class XPiece : SpecialPiece
{
	protected override SJ_COMBINE_TYPE CombineType { get { return SJ_COMBINE_TYPE.X; } }
	protected override TwotwoPiece.Combination_type TwotwoComboType { get { return TwotwoPiece.Combination_type.X_; } }

	/// <summary>A used X breaker counts toward the daily X breaker quests.</summary>
	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		DataContainer<Data.Root>.Data.gameData.record.Quest_UseXBreakerCount++;
		return base.OnPieceDestroy(gp, isByMatch);
	}

	protected override bool IsShape(Board bd, List<Board> linkX, List<Board> linkY)
	{
		return linkX.Count >= 2 && linkY.Count >= 2 && (IsBetween(bd, linkX) || IsBetween(bd, linkY));
	}

	protected override void Fire(Board bd, int colorIndex)
	{
		EffectManager.ins.ShowXLineEffect(new Vector3(bd.Position.x, bd.Position.y, -25f), colorIndex);
		HitLines(bd, JMF_DIRECTION.UPLEFT, JMF_DIRECTION.UPRIGHT, JMF_DIRECTION.DOWNLEFT, JMF_DIRECTION.DOWNRIGHT);
		BMSoundHelper.Play("line", false, 1);
	}

	protected override bool OwnsCombination(PieceDefinition other)
	{
		return other is XPiece || other is HorizontalPiece || other is VerticalPiece;
	}

	/// <summary>X and X, or X and a line piece: all eight lines from the cell.</summary>
	protected override void Combine(Board to, GamePiece gp, GamePiece other)
	{
		ShowSpecialEffect(to).ShowEffectCrossLineX(Mathf.Max(gp.ColorIndex, 0));
		HitLines(to, JMF_DIRECTION.LEFT, JMF_DIRECTION.RIGHT, JMF_DIRECTION.UP, JMF_DIRECTION.DOWN,
			JMF_DIRECTION.UPLEFT, JMF_DIRECTION.UPRIGHT, JMF_DIRECTION.DOWNLEFT, JMF_DIRECTION.DOWNRIGHT);
		BMSoundHelper.Play("line", false, 1);
	}
}

/// <summary>
/// The rainbow piece (five in a row): hit, it clears every piece of the colour it was made from; swapped
/// with a normal piece, every piece of that piece's colour.
/// </summary>
public class SpecialFive : SpecialPiece
{
	/// <summary>
	/// The trail prefab of its flying effect.
	/// </summary>
	public GameObject rainbowTail;

	protected override SJ_COMBINE_TYPE CombineType { get { return SJ_COMBINE_TYPE.RAINBOW; } }
	protected override TwotwoPiece.Combination_type TwotwoComboType { get { return TwotwoPiece.Combination_type.NONE; } }

	protected override bool IsShape(Board bd, List<Board> linkX, List<Board> linkY)
	{
		return linkX.Count >= 4 || linkY.Count >= 4;
	}

	protected override void Fire(Board bd, int colorIndex)
	{
		ShowSpecialEffect(bd).ShowEffectRainbowBomb();
		HitInSequence(GM.Boards.Where(b => b != bd && b.ColorIndex == colorIndex && !(b.PD is SpecialFive)).ToList(), bd, sequenceDelay);
	}

	public override bool IsCombinable(GamePiece gp, GamePiece other)
	{
		return other.PD is NormalPiece || base.IsCombinable(gp, other);
	}

	protected override bool OwnsCombination(PieceDefinition other)
	{
		return true;
	}

	public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		if (other.PD is TwotwoPiece)
		{
			from.RemovePiece(startDelay);
			to.RemovePiece(startDelay);
			Combine(to, gp, other);
			GM.IncreaseScore(gp.PD.destroyScore + other.PD.destroyScore, to.PT, gp.ColorIndex);
			return startDelay;
		}
		return base.PerformCombinationPower(from, to, gp, other);
	}

	/// <summary>
	/// Rainbow and rainbow: the whole board. Rainbow and a normal piece: every piece of its colour. Rainbow
	/// and another special piece: every normal piece of that piece's colour turns into its kind and fires.
	/// </summary>
	protected override void Combine(Board to, GamePiece gp, GamePiece other)
	{
		if (other.PD is SpecialFive)
		{
			EffectManager.ins.ShowRainbowRainbowEffect(to.Position);
			HitInSequence(GM.Boards.Where(b => b != to && b.Piece != other).ToList(), to, sequenceDelay);
			return;
		}

		ShowSpecialEffect(to).ShowEffectRainbowBomb();
		List<Board> targets = GM.Boards.Where(b => b != to && (b.Piece != other || other.PD is NormalPiece) && b.ColorIndex == other.ColorIndex
			&& (b.PD is NormalPiece || b.PD == other.PD)).ToList();
		if (!(other.PD is NormalPiece))
		{
			foreach (Board bd in targets)
			{
				if (bd.PD is NormalPiece) bd.ResetPiece(other.PD, other.ColorIndex);
			}
		}
		HitInSequence(targets, to, sequenceDelay);
	}
}

public class RainbowBombPiece : PieceDefinition
{
}

public class RainbowXPiece : PieceDefinition
{
}
