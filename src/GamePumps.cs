/// <summary>
/// Waiting for the player: a board that something unsettled (an item) goes back to dropping, a
/// board with no matchable move is shuffled, and after a few idle seconds a move is suggested.
/// Swipes are taken only while this pump runs.
/// </summary>
public class IdlePump : GamePump
{
	public override PUMP_STATE State { get { return PUMP_STATE.IDLE; } }

	public override GamePump Next()
	{
		if (GM.State != JMF_GAMESTATE.PLAY) return this;
		if (!GM.IsAllBoardStable) return GM.dropPump;
		if (!GM.HasMatchableMove()) return GM.shufflePump;

		GM.UpdateSuggest();
		return this;
	}

	public override void ResetPump()
	{
		GM.StopSuggestPiece();
	}
}

/// <summary>
/// The puzzle stage: a puzzle whose cells are all uncovered (no shade, no cover) is collected; then the pies.
/// </summary>
public class PuzzlePump : GamePump
{
	public override PUMP_STATE State { get { return PUMP_STATE.PUZZLE; } }

	public override GamePump Next()
	{
		foreach (Board bd in GM.Boards)
		{
			if (bd.puzzle == null || !bd.puzzle.activeSelf) continue;
			if (GM.GetBoardsBelongedToPuzzle(bd).Exists(b => b.IsShaded() || (b.PND != null && b.PND.isFront))) continue;

			MissionCollectManager.ins.CollectPuzzle(bd);
			foreach (Board part in GM.GetBoardsBelongedToPuzzle(bd)) part.puzzle = null;
		}
		return GM.piePump;
	}
}

/// <summary>
/// The boss stage, last before the level is checked: it ends the settled turn.
/// </summary>
public class BossPump : GamePump
{
	public override PUMP_STATE State { get { return PUMP_STATE.BOSS; } }

	public override GamePump Next()
	{
		return GetNextPhaseOfEnd();
	}
}

/// <summary>
/// The level is cleared: the game ends as a win once, then the pump stays.
/// </summary>
public class ClearPump : GamePump
{
	public override PUMP_STATE State { get { return PUMP_STATE.CLEAR; } }

	public override GamePump Next()
	{
		if (GM.State != JMF_GAMESTATE.CLEAR) GM.EndGame(true);
		return this;
	}
}

/// <summary>
/// The moves ran out: the game ends as a loss once, then the pump stays.
/// </summary>
public class FailPump : GamePump
{
	public override PUMP_STATE State { get { return PUMP_STATE.FAIL; } }

	public override GamePump Next()
	{
		if (GM.State != JMF_GAMESTATE.FAIL) GM.EndGame(false);
		return this;
	}
}
