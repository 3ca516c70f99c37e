/*
 * Defines a special piece made from a horizontal link of three or more that clears its column when
 * powered. On a match it hits the board and rebuilds the piece there with this definition.
 * PerformPower, IsCombinable and PerformVerticalPower share doNotShowEffect: pairing with a
 * TwotwoPiece sets it so the next column blast is skipped once. Pairing with a horizontal or
 * vertical piece starts a coroutine that blasts a row and a column from the target board, then
 * scores after startDelay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VerticalPiece : PieceDefinition {
	public bool doNotShowEffect;
	private GameObject idleEffectObj;

	public VerticalPiece()
	{

	}

	/// <summary>
	/// Clears doNotShowEffect on every creation, so a leftover suppression never carries into a new
	/// piece.
	/// </summary>
	protected override void OnPieceCreate(GamePiece gp)
	{ 
        if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY)
        {
            BMSoundHelper.Play("4m", false, 1);
        }
        doNotShowEffect = false;
	}

	/// <summary>
	/// Adds backlayersScore only while ShadedDurability is 0 or more, and lowers it by one each
	/// time.
	/// </summary>
	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		int score = destroyScore;
		JMFUtils.GM.gameDayQuestData.Quest_UseLineBreakerCount++;

		if(gp.Owner.ShadedDurability >= 0)
		{
			gp.Owner.ShadedDurability--;
			score += GM.backlayersScore;
		}
	
		return score;
	}

	/// <summary>
	/// Only linkX counts and linkY is ignored; the list returned is linkX itself, not a copy.
	/// </summary>
	public override List<Board> GetMatchedBoards(List<Board> linkX, List<Board> linkY)
	{
		List<Board> matchedBoards = new List<Board>();
		if(linkX.Count >= 3)
		{
			matchedBoards = linkX;
		}

		return matchedBoards;
	}

	public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, List<Board>
	                           linkSquare, out int score)
	{
		if(linkX.Count < 3)
		{
			score = 0;
			return false;
		}
      
		// Locals are needed because a ref parameter cannot be captured by the lambda, and PD and
		// color are read before Hit can change them.
		Board _bd = bd;
		PieceDefinition _pd = bd.PD;
		int clrIdx = bd.ColorIndex;

		score = this.createScore;
		score += bd.Hit(true, true, () => {
			// A MysteryPiece is not rebuilt as this piece, but the effect still plays.
			if(!(_pd is MysteryPiece))
			{
				_bd.ResetPiece(this, clrIdx);
			}
			CallEffect(_bd);
		});

		return true;
	}

	private void CallEffect (Board bd)
	{
		Vector3 vec = bd.Position;
		vec.z -= 50;
		EffectManager.ins.ShowLinkEffect(bd.Piece.GO, vec, "MakeLineBreakerV", 0.5f);
		Debug.Log("MakeLineBreakerV-v");
	}

	public override float ShowDestroyEffect (GamePiece gp, PieceDefinition hitPD)
	{
		return this.effectTime;
	}

	public override void PerformPower (GamePiece gp)
	{
		if (doNotShowEffect == false) {
			// Recycles any idle effect before the blast.
			if (idleEffectObj != null) {
				EffectManager.ins.SelectRecycle (idleEffectObj);
			}
			PerformVerticalPower (gp.Owner);
			MissionCollectManager.ins.CollectBoosterBlock(gp.Owner, gp.PD, SJ_COMBINE_TYPE.LINE);
		} else {
			// The power skipped clears the flag, so the next vertical piece fires again.
			doNotShowEffect = false;
		}
	}

	/// <summary>
	/// Returns true only for horizontal, vertical or TwotwoPiece partners.
	/// </summary>
	public override bool IsCombinable (GamePiece gp, GamePiece other)
	{
		if (other.PD is HorizontalPiece) {
			return true;
		} else
		if (other.PD is VerticalPiece) {
			return true;
		} else if (other.PD is TwotwoPiece) {
			// Paired with a TwotwoPiece, the combo is run by that piece, so this one's own column
			// blast is suppressed once.
			doNotShowEffect = true;
			return true;
		}

		return false;
	}

	private void PerformVerticalPower (Board bd)
	{
		if (doNotShowEffect == false) 
		{
			Vector3 effectPos = new Vector3(bd.Position.x, bd.Position.y, -25f);
			EffectManager.ins.ShowVerticalLineEffect(effectPos, bd.ColorIndex, false);
			// Up and down are separate lists, so both start at index 0 and run together.
			List<Board> boardsUp = bd.GetBoardsInDirection(JMF_DIRECTION.UP, -1);
			List<Board> boardsDown = bd.GetBoardsInDirection(JMF_DIRECTION.DOWN, -1);
			DestroyBySequencial(boardsUp, bd);
			DestroyBySequencial(boardsDown, bd);
			BMSoundHelper.Play("line", false, 1);
		}
	}

	public override float PerformCombinationPower (Board from, Board to, GamePiece gp, GamePiece other)
	{
		// Sets comboType before hitting the TwotwoPiece, so that piece runs the combined power.
		if (other.PD is TwotwoPiece) 
		{
			gp.Owner.Hit ();
			(other.PD as TwotwoPiece).comboType = TwotwoPiece.Combination_type.V_;
			other.Owner.Hit ();
		} else {
			StartCoroutine (CoPerformCombinationPower (from, to, gp, other));

			// Each piece counts as LINE, and the pair counts once more as LINES at the target
			// board.
			MissionCollectManager.ins.CollectBoosterBlock(from, gp.PD, SJ_COMBINE_TYPE.LINE);
			MissionCollectManager.ins.CollectBoosterBlock(to, other.PD, SJ_COMBINE_TYPE.LINE);
			MissionCollectManager.ins.CollectBoosterBlock(to, gp.PD, SJ_COMBINE_TYPE.LINES);
		}
		return startDelay;
	}

	private IEnumerator CoPerformCombinationPower (Board from, Board to, GamePiece gp, GamePiece other)
	{
		int score = gp.PD.destroyScore + other.PD.destroyScore;
		// A column blast plus the row blast below forms a cross centred on the target board.
		PerformVerticalPower (to);
		
		Vector3 EffectFixedPos = new Vector3(to.Position.x, to.Position.y, -25f);
		EffectManager.ins.ShowHorizontalLineEffect(EffectFixedPos, to.ColorIndex, false);
		List<Board> boardsL = to.GetBoardsInDirection(JMF_DIRECTION.LEFT, -1);
		List<Board> boardsR = to.GetBoardsInDirection(JMF_DIRECTION.RIGHT, -1);
		DestroyBySequencial(boardsL, to);
		DestroyBySequencial(boardsR, to);

		// Both pieces are removed after startDelay, and scoring waits the same delay.
		from.RemovePiece(this.startDelay);
        to.RemovePiece(this.startDelay);
		
		yield return new WaitForSeconds(this.startDelay);

		if (to.ShadedDurability >= 0) {
			to.ShadedDurability--;
			score += GM.backlayersScore;
		}

		GM.IncreaseScore(score, to.PT, other.ColorIndex);
	}

	/// <summary>
	/// Board i is hit after startDelay + sequenceDelay * i, e.g. 0.1 + 0.05 * 3 = 0.25s.
	/// </summary>
	public void DestroyBySequencial(List<Board> boards, Board bd)
	{
		for (int i = 0; i < boards.Count; ++i)
		{
			if (boards[i].Panel.PND is LandPanel)
			{
				boards[i].Panel.Destroy(false, true, -1, null);
				
			}
			else
			{			
				// Skipped penguin boards still use an index, which leaves a gap in the timing.
				if(boards[i].Piece != null && boards[i].Piece.PD is PenguinPiece)
				continue;
				
				// Read before Hit because the hit can change the piece, and an absorber stops the
				// line after it.
				bool isAbsorber = boards[i].PD is BoosterEffectAbsorberPiece;
				boards[i].Hit((startDelay+sequenceDelay * i), this, bd.PT, bd.ColorIndex);

				if (isAbsorber)
					break;
			}
		}
	}
}
