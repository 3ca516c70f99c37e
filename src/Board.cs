using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// One cell of the board: its panel, its piece, its neighbours (through the GameManager's grid, Y
/// upward), hits, drops and refills. A hit piece stays on the cell until its destroy effect is over,
/// and the cell is not stable while a piece on it is hit, moving or could still fall into it.
/// </summary>
public class Board
{
	public static Action<Vector3, int> OnCrushChocoShade;
	public static Action<Vector3> OnCrushGlassOrIce;

	/// <summary>Seconds a piece takes to fall one cell (and to swap).</summary>
	public const float DropTime = 0.1f;

	internal GameManager GM { get; private set; }
	int pendingHits;

	public Board(GameManager gm, Point pt, Vector3 position)
	{
		GM = gm;
		PT = pt;
		Position = position;
		ShadedDurability = -1;
	}

	public Point PT { get; private set; }
	public int X { get { return PT.X; } }
	public int Y { get { return PT.Y; } }
	public Vector3 Position { get; private set; }
	public Vector3 LocalPosition { get { return Position - GM.transform.position; } }

	public Board this[JMF_DIRECTION direction]
	{
		get
		{
			int dx = 0, dy = 0;
			switch (direction)
			{
				case JMF_DIRECTION.UP: dy = 1; break;
				case JMF_DIRECTION.DOWN: dy = -1; break;
				case JMF_DIRECTION.LEFT: dx = -1; break;
				case JMF_DIRECTION.RIGHT: dx = 1; break;
				case JMF_DIRECTION.UPLEFT: dx = -1; dy = 1; break;
				case JMF_DIRECTION.UPRIGHT: dx = 1; dy = 1; break;
				case JMF_DIRECTION.DOWNLEFT: dx = -1; dy = -1; break;
				case JMF_DIRECTION.DOWNRIGHT: dx = 1; dy = -1; break;
				default: return this;
			}
			return GM.GetBoard(X + dx, Y + dy);
		}
	}

	public Board Top { get { return this[JMF_DIRECTION.UP]; } }
	public Board Bottom { get { return this[JMF_DIRECTION.DOWN]; } }
	public Board Left { get { return this[JMF_DIRECTION.LEFT]; } }
	public Board Right { get { return this[JMF_DIRECTION.RIGHT]; } }

	public GamePiece Piece { get; private set; }
	public BoardPanel Panel { get; private set; }
	public PieceDefinition PD { get { return Piece == null ? null : Piece.PD; } }
	public PanelDefinition PND { get { return Panel == null ? null : Panel.PND; } }
	public int ColorIndex { get { return Piece == null ? -1 : Piece.ColorIndex; } }

	public bool IsFilled { get { return Piece != null; } }

	/// <summary>Whether a piece can stand on this cell at all.</summary>
	internal bool IsFillable { get { return Panel != null && Panel.PND.IsFillable(Panel); } }

	/// <summary>Whether the piece may leave the cell (fall or swap); a piece waiting for a hit stays.</summary>
	internal bool IsPieceMovable
	{
		get { return Piece != null && !Piece.IsDestroying && Piece.Moving == 0 && pendingHits == 0 && Panel.PND.IsStealable(Panel); }
	}

	public bool IsMatchable
	{
		get { return Piece != null && Piece.IsMatchable() && Piece.Moving == 0 && Panel.PND.IsMatchable(Panel); }
	}

	public bool IsNeedMatchCheck { get; set; }
	public bool IsNeedDropCheck { get; set; }
	public bool IsStealed { get; set; }
	int shadedDurability = -1;

	/// <summary>The shaded layer under the piece: the hits it takes beyond the last one (-1: none); UnderLayers shows a hit and counts the last one.</summary>
	public int ShadedDurability
	{
		get { return shadedDurability; }
		set
		{
			int before = shadedDurability;
			shadedDurability = value;
			UnderLayers.ShadeChanged(this, before);
		}
	}

	public int dropDirection;
	public GameObject puzzle;
	public PuzzleControl.Info puzzleInfo;

	public BOARD_STATE State
	{
		get
		{
			if (pendingHits > 0 || (Piece != null && Piece.IsDestroying)) return BOARD_STATE.HIT;
			if (Piece != null && Piece.Moving > 0) return BOARD_STATE.DROP;
			if (Piece == null && IsFillable && CanReceivePiece()) return BOARD_STATE.DROP;
			return BOARD_STATE.STABLE;
		}
	}

	public PORTAL_TYPE PortalType
	{
		get
		{
			if (PND is PortalA) return PORTAL_TYPE.IN;
			if (PND is PortalB) return PORTAL_TYPE.OUT;
			return PORTAL_TYPE.NONE;
		}
	}

	#region Queries

	public List<Board> GetBoardsInDirection(JMF_DIRECTION direction, int count = -1)
	{
		List<Board> boards = new List<Board>();
		for (Board bd = this[direction]; bd != null && count != 0; bd = bd[direction], --count)
		{
			boards.Add(bd);
		}
		return boards;
	}

	/// <summary>The ring of boards whose farther axis distance from this one is exactly distance.</summary>
	public List<Board> GetBoardsFromDistance(int distance)
	{
		List<Board> boards = new List<Board>();
		foreach (Board bd in GM.Boards)
		{
			if (Mathf.Max(Mathf.Abs(bd.X - X), Mathf.Abs(bd.Y - Y)) == distance) boards.Add(bd);
		}
		return boards;
	}

	/// <summary>The boards 1 to distance steps away along the axes (a rhombus, this one left out).</summary>
	public List<Board> GetRhombusBoardsFromDistance(int distance)
	{
		List<Board> boards = new List<Board>();
		foreach (Board bd in GM.Boards)
		{
			int d = Mathf.Abs(bd.X - X) + Mathf.Abs(bd.Y - Y);
			if (d >= 1 && d <= distance) boards.Add(bd);
		}
		return boards;
	}

	/// <summary>The cells that make new pieces: fillable cells with no fillable cell above.</summary>
	public List<Board> GetSpawnableTopBoards()
	{
		List<Board> boards = new List<Board>();
		foreach (Board bd in GM.Boards)
		{
			if (bd.IsFillable && (bd.Top == null || !bd.Top.IsFillable) && bd.PortalType != PORTAL_TYPE.IN) boards.Add(bd);
		}
		return boards;
	}

	/// <summary>The cells where falling ends: fillable cells with no fillable cell below.</summary>
	public List<Board> GetSpawnableBottomBoards()
	{
		List<Board> boards = new List<Board>();
		foreach (Board bd in GM.Boards)
		{
			if (bd.IsFillable && (bd.Bottom == null || !bd.Bottom.IsFillable)) boards.Add(bd);
		}
		return boards;
	}

	/// <summary>How many of the spawning cells are still empty.</summary>
	public int GetFloatingColumnCount(List<Board> spawnableTopBoards)
	{
		int count = 0;
		foreach (Board bd in spawnableTopBoards)
		{
			if (bd.Piece == null) count++;
		}
		return count;
	}

	public bool IsGold()
	{
		return PD is GoldPiece;
	}

	public bool IsShaded()
	{
		return ShadedDurability >= 0;
	}

	/// <summary>The cell this one takes falling pieces from: the one below up to the reverse-gravity line, an IN portal's OUT portal, else the one above.</summary>
	internal Board Source
	{
		get
		{
			if (Y <= GameManager.reverseGravityY) return Bottom;
			return PortalType == PORTAL_TYPE.IN ? PortalA.GetOut(this) : Top;
		}
	}

	/// <summary>Whether a piece can still come into this cell (a spawning cell, or a movable or leaving piece on the way to it).</summary>
	bool CanReceivePiece()
	{
		for (Board bd = this; ; bd = bd.Source)
		{
			Board source = bd.Source;
			List<Board> spawning = bd.Y <= GameManager.reverseGravityY ? GM.spawnableBottomBoards : GM.spawnableTopBoards;
			if (source == null || !source.IsFillable) return spawning != null && spawning.Contains(bd);
			GamePiece above = source.Piece;
			if (above == null) continue;
			if (above.IsDestroying || above.Moving > 0) return true;
			return above.PD.isFallable && source.Panel.PND.IsStealable(source.Panel);
		}
	}

	#endregion

	#region Drop

	/// <summary>Marks the empty fillable cells as waiting for a piece.</summary>
	public void InitDroppingBoards()
	{
		foreach (Board bd in GM.Boards)
		{
			bd.IsNeedDropCheck = bd.IsFillable && bd.Piece == null;
		}
	}

	/// <summary>Fills in place the empty cells that are still waiting for a piece.</summary>
	public void RegenDroppingBoards()
	{
		foreach (Board bd in GM.Boards)
		{
			if (bd.IsNeedDropCheck) bd.RegenPiece();
		}
	}

	/// <summary>
	/// Runs up the column from this cell: every empty cell takes the piece right above it (or, at a
	/// spawning cell, a new one), one cell a step, and a cell that gave or took is done for this frame.
	/// </summary>
	public void StealPiece(bool isCreatePieceInEmpty)
	{
		for (Board bd = this; bd != null && bd.IsFillable; bd = bd.Top)
		{
			if (bd.IsStealed || bd.Piece != null || bd.pendingHits > 0) continue;

			Board top = bd.Source;
			if (top == null || !top.IsFillable)
			{
				if (GM.spawnableTopBoards.Contains(bd)) bd.SpawnPiece(JMF_DIRECTION.UP);
			}
			else if (top.IsPieceMovable && top.Piece.PD.isFallable)
			{
				bd.TakePiece(top);
			}
		}
	}

	/// <summary>As StealPiece, for reversed gravity: pieces rise from the cell below.</summary>
	public void StealPieceFromBottom()
	{
		for (Board bd = this; bd != null && bd.IsFillable; bd = bd.Bottom)
		{
			if (bd.IsStealed || bd.Piece != null || bd.pendingHits > 0) continue;

			Board bottom = bd.Bottom;
			if (bottom == null || !bottom.IsFillable)
			{
				bd.SpawnPiece(JMF_DIRECTION.DOWN);
			}
			else if (bottom.IsPieceMovable && bottom.Piece.PD.isFallable)
			{
				bd.TakePiece(bottom);
			}
		}
	}

	/// <summary>An empty fillable cell that nothing can reach gets a new normal piece in place.</summary>
	public void RegenPiece()
	{
		IsNeedDropCheck = false;
		if (!IsFillable || Piece != null || pendingHits > 0) return;
		ResetPiece(GM.GetPieceType<NormalPiece>(), GM.GetRandomColorIndex());
	}

	void TakePiece(Board from)
	{
		Piece = from.Piece;
		from.Piece = null;
		Piece.Owner = this;
		from.IsStealed = true;
		IsStealed = true;
		IsNeedMatchCheck = true;
		if (from.PortalType == PORTAL_TYPE.OUT && PortalType == PORTAL_TYPE.IN) Piece.GO.transform.position = Position + Vector3.up * GM.Size;
		MovePiece(Piece, Position, DropTime);
	}

	void SpawnPiece(JMF_DIRECTION from)
	{
		Piece = new GamePiece(this, GM.GetPieceType<NormalPiece>(), GM.GetRandomColorIndex());
		Piece.GO.transform.position = Position + (from == JMF_DIRECTION.UP ? Vector3.up : Vector3.down) * GM.Size;
		IsStealed = true;
		IsNeedMatchCheck = true;
		MovePiece(Piece, Position, DropTime);
	}

	internal static void MovePiece(GamePiece gp, Vector3 to, float time, Action onComplete = null)
	{
		gp.Moving++;
		gp.GO.transform.DOMove(to, time).OnComplete(() =>
		{
			gp.Moving--;
			if (onComplete != null) onComplete();
		});
	}

	/// <summary>Swaps the pieces of two cells on the board at once (their GameObjects are moved by the caller).</summary>
	internal static void SwapPieces(Board a, Board b)
	{
		GamePiece piece = a.Piece;
		a.Piece = b.Piece;
		b.Piece = piece;
		if (a.Piece != null) a.Piece.Owner = a;
		if (b.Piece != null) b.Piece.Owner = b;
		a.IsNeedMatchCheck = true;
		b.IsNeedMatchCheck = true;
	}

	/// <summary>Puts a piece already on the board here (the shuffle moves pieces among cells).</summary>
	internal void SetPiece(GamePiece gp)
	{
		Piece = gp;
		gp.Owner = this;
	}

	#endregion

	#region Pieces and panels

	/// <summary>
	/// Puts a new piece of that kind and colour on the cell, in place of the one there. In play a new special
	/// piece (from a match, a rainbow or the special offer) raises OnChangeNormalToSpecial.
	/// </summary>
	public void ResetPiece(PieceDefinition pd, int colorIndex)
	{
		if (Piece != null) Piece.Release();
		Piece = new GamePiece(this, pd, colorIndex);
		IsNeedMatchCheck = true;
		if (!(pd is NormalPiece) && GM.State == JMF_GAMESTATE.PLAY && GM.OnChangeNormalToSpecial != null) GM.OnChangeNormalToSpecial(Position);
	}

	/// <summary>Puts a new panel of that kind on the cell, in place of the one there.</summary>
	internal void ResetPanel(PanelDefinition pnd, int durability, int colorIndex)
	{
		if (Panel != null) Panel.Release();
		Panel = new BoardPanel(this, pnd, durability, colorIndex);
	}

	/// <summary>Takes the piece off the cell at once, with no score.</summary>
	public void RemovePiece(bool isShowEffect)
	{
		if (Piece == null) return;
		Piece.Release();
		Piece = null;
	}

	/// <summary>Takes the piece off the cell after the delay, with no score.</summary>
	public void RemovePiece(float delay)
	{
		if (Piece == null) return;
		GamePiece piece = Piece;
		piece.IsDestroying = true;
		GM.StartCoroutine(CoRemove(piece, delay, null));
	}

	IEnumerator CoRemove(GamePiece piece, float delay, Action onComplete)
	{
		if (delay > 0f) yield return new WaitForSeconds(delay);
		else yield return null;

		piece.Release();
		if (Piece == piece) Piece = null;
		if (onComplete != null) onComplete();
	}

	#endregion

	#region Hits

	public void Hit()
	{
		Hit(0f, null, null);
	}

	public void Hit(float delay)
	{
		Hit(delay, null, null);
	}

	public void Hit(float delay, Action onComplete)
	{
		Hit(delay, null, onComplete);
	}

	public void Hit(float delay, GAME_ITEM item)
	{
		Hit(delay, null, null);
	}

	public void Hit(float delay, PieceDefinition hitPD, Point hitPT, int colorIndex)
	{
		Hit(delay, hitPD, null);
	}

	/// <summary>A hit that is not part of a match: after the delay the cell is hit and its score counted.</summary>
	public void Hit(float delay, PieceDefinition hitPD, Action onComplete)
	{
		if (delay <= 0f)
		{
			int colorIndex = ColorIndex;
			GM.IncreaseScore(HitNow(false, true, hitPD, onComplete), PT, colorIndex);
			return;
		}
		pendingHits++;
		GM.StartCoroutine(CoHit(delay, hitPD, onComplete));
	}

	IEnumerator CoHit(float delay, PieceDefinition hitPD, Action onComplete)
	{
		yield return new WaitForSeconds(delay);
		pendingHits--;
		int colorIndex = ColorIndex;
		GM.IncreaseScore(HitNow(false, true, hitPD, onComplete), PT, colorIndex);
	}

	/// <summary>Hits the cell now and returns the score for the caller to count.</summary>
	public int Hit(bool isByMatch, bool isShowEffect)
	{
		return HitNow(isByMatch, isShowEffect, null, null);
	}

	public int Hit(bool isByMatch, bool isShowEffect, Action onComplete)
	{
		return HitNow(isByMatch, isShowEffect, null, onComplete);
	}

	/// <summary>
	/// A cover (a front panel that can be damaged) takes the hit instead of the piece, and a cell of
	/// the boss costs the boss one health, once a turn. Otherwise the piece is destroyed (its power
	/// fires, a goal counts it) and leaves after its destroy effect, and a back panel that can be
	/// damaged takes a hit too. onComplete runs once the cell is done.
	/// </summary>
	int HitNow(bool isByMatch, bool isShowEffect, PieceDefinition hitPD, Action onComplete)
	{
		int score = 0;
		if (Panel != null && Panel.PND.isFront && Panel.IsDestroyable())
		{
			score += Panel.PND.HitPanel(Panel, isByMatch, isShowEffect, ColorIndex);
			if (onComplete != null) onComplete();
			return score;
		}

		if (Panel != null && Panel.PND is BossPanel)
		{
			// The boss takes one hit a turn (GameManager.SetAvailableDestroyForBoss).
			if (GM.TakeAvailableDestroy(Panel.PND.GetType())) GM.HitBoss();
			if (onComplete != null) onComplete();
			return score;
		}

		if (Piece == null || !Piece.IsDestroyable())
		{
			if (Piece == null && IsShaded())
			{
				ShadedDurability--;
				score += GM.backlayersScore;
			}
			if (onComplete != null) onComplete();
			return score;
		}

		GamePiece piece = Piece;
		piece.IsDestroying = true;
		score += piece.PD.PieceDestroyed(piece, isByMatch);
		if (piece.PD is NormalPiece && MissionCollectManager.ins != null)
		{
			MissionCollectManager.ins.CollectBlock(this, piece.PD, piece.ColorIndex);
		}
		if (piece.PD is NormalPiece)
		{
			SpecialOfferPump.Collect(PT, piece.ColorIndex);
			// Yellow pieces count toward the daily yellow piece quests.
			if (piece.ColorIndex == (int)COLOR_TYPE.YELLOW)
				DataContainer<Data.Root>.Data.gameData.record.Quest_YellowPieceCount++;
		}
		piece.PD.PerformPower(piece);

		if (Panel != null && !Panel.PND.isFront && Panel.IsDestroyable())
		{
			score += Panel.PND.HitPanel(Panel, isByMatch, isShowEffect, piece.ColorIndex);
		}

		float effectTime = isShowEffect ? piece.PD.ShowDestroyEffect(piece, hitPD) : 0f;
		piece.GO.transform.DOScale(Vector3.zero, Mathf.Max(effectTime, DropTime));
		GM.StartCoroutine(CoRemove(piece, Mathf.Max(effectTime, DropTime), onComplete));
		return score;
	}

	#endregion
}
