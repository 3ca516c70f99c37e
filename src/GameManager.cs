using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Data;

/// <summary>
/// The play scene's heart: it holds the 9×9 board of the current level, built from the level's
/// layout, with the piece and panel kinds (the PieceDefinition and PanelDefinition components beside
/// it), and runs one pump step a frame: drop → match → jam jar → cookie cutter → puzzle → pie → boss →
/// clear, fail or idle. Input comes through Swipe and Tap.
/// </summary>
public class GameManager : MonoBehaviour
{
	public const int Width = 9;
	public const int Height = 9;

	public static int howManyFlyingTwotwo;
	public static int reverseGravityY = -1;

	public int matchScore = 20;
	public int backlayersScore = 50;
	public int collectHiddenBlockCount;
	public int fixedMultiBlockerCount;
	public int movingMoleCount;
	public int multiColorBlockerMatchCount;
	public int twotwoCount;
	public int collectedBlockForSpecialOffer;
	public bool hasPortalLevel;
	public bool isBurstCakeLevel;
	public bool isChkTwotwoPlay;
	public bool[] isChkBrokeShadeBlock = new bool[Width * Height];
	public bool isMoveActionCall;
	public bool isTwoTwoAvailiable;
	public List<int> colorIndices = new List<int>();
	public List<Board> spawnableTopBoards = new List<Board>();
	public List<Board> spawnableBottomBoards = new List<Board>();
	public GameDayQuestData gameDayQuestData = new GameDayQuestData();
	/// <summary>The dashed frame aligned with the board, whose place the tutorial's frame takes.</summary>
	public DashBound bound;
	public Action<Vector3, JMF_DIRECTION> OnSwipeEffect;
	public Action<Vector3> OnChangeNormalToSpecial;

	public GamePump idlePump;
	public GamePump dropPump;
	public GamePump matchPump;
	public GamePump jamJarPump;
	public GamePump cookieCutterPump;
	public GamePump puzzlePump;
	public GamePump piePump;
	public GamePump bossPump;
	public GamePump clearPump;
	public GamePump failPump;
	public GamePump shufflePump;

	Board[,] boards = new Board[Width, Height];
	GamePump pump;
	JMF_GAMESTATE stateBeforePause;
	bool swapping;
	float idleTime;
	bool availableDestroyForBoss, availableDestroyForLavaCake, availableDestroyForPancakeFountain;

	public Level CurrentLevel { get; set; }
	public JMF_GAMESTATE State { get; set; }
	public float Size { get; set; }
	public PieceDefinition[] PieceTypes { get; private set; }
	public PanelDefinition[] PanelTypes { get; private set; }
	public GamePump Pump { get { return pump; } }
	public long Score { get; private set; }
	public int Stars { get; private set; }
	public int ComboCount { get; set; }
	public int CallJumpCnt { get; set; }
	public int AllowedMoves { get; set; }
	/// <summary>The moves left; AllowedMoves is the level's allowance.</summary>
	public int RemainMoves { get; private set; }
	public int CurPlayLevel { get; set; }
	public int BossHealth { get; set; }
	public int BurstCakeCount { get; set; }
	public int CakeCount { get; set; }
	public int UnderLayerCount { get; set; }
	public int PuzzleCount { get; set; }
	public int ChameleonCount { get; set; }
	public int UseItemCnt { get; set; }
	public int[] BlockerCounts { get; set; }
	public int[] JewelMatchCounts { get; set; }
	public int[] SpecialMatchCounts { get; set; }
	public int[] TreasureCounts { get; set; }

	/// <summary>The pair of cells that the hint shows after a few idle seconds (empty when none).</summary>
	public List<Board> SuggestedBoards { get; private set; }

	void Awake()
	{
		JMFUtils.GM = this;
		Size = 1f;
		SuggestedBoards = new List<Board>();

		PieceDefinition[] pieceTypes = gameObject.GetComponents<PieceDefinition>();
		PieceTypes = pieceTypes.Where(pd => pd is NormalPiece).Concat(pieceTypes.Where(pd => !(pd is NormalPiece))).ToArray();
		PanelTypes = gameObject.GetComponents<PanelDefinition>();
		foreach (PieceDefinition pd in PieceTypes) DefaultValueSetter.SetPieceValue(pd);
		foreach (PanelDefinition pnd in PanelTypes) DefaultValueSetter.SetPanelValue(pnd);
		isTwoTwoAvailiable = GetPieceType<TwotwoPiece>() != null;

		idlePump = new IdlePump();
		dropPump = new DropPump();
		matchPump = new MatchPump();
		jamJarPump = new JamJarPump();
		cookieCutterPump = new CookieCutterPump();
		puzzlePump = new PuzzlePump();
		piePump = new PiePump();
		bossPump = new BossPump();
		clearPump = new ClearPump();
		failPump = new FailPump();
		shufflePump = new ShufflePump();
	}

	#region Board

	public Board this[int x, int y] { get { return boards[x, y]; } }
	public Board this[Point pt] { get { return boards[pt.X, pt.Y]; } }

	/// <summary>The board at x, y, or null off the board.</summary>
	internal Board GetBoard(int x, int y)
	{
		if (x < 0 || y < 0 || x >= Width || y >= Height) return null;
		return boards[x, y];
	}

	public IEnumerable<Board> Boards
	{
		get
		{
			for (int y = 0; y < Height; ++y)
				for (int x = 0; x < Width; ++x)
					if (boards[x, y] != null) yield return boards[x, y];
		}
	}

	public bool IsAllBoardStable
	{
		get { return Boards.All(bd => bd.State == BOARD_STATE.STABLE); }
	}

	public List<Board> GetBoards<T>()
	{
		return Boards.Where(bd => bd.PD is T || bd.PND is T).ToList();
	}

	public List<Board> GetBoardsBelongedToPuzzle(Board bd)
	{
		if (bd.puzzle == null) return new List<Board>();
		return Boards.Where(b => b.puzzle == bd.puzzle).ToList();
	}

	public T GetPieceType<T>() where T : PieceDefinition
	{
		return PieceTypes.OfType<T>().FirstOrDefault();
	}

	public T GetPanelType<T>() where T : PanelDefinition
	{
		return PanelTypes.OfType<T>().FirstOrDefault();
	}

	public Vector3 GetDropDirection(int dropDirection)
	{
		switch (dropDirection)
		{
			case 1: return Vector3.up;
			case 2: return Vector3.left;
			case 3: return Vector3.right;
			default: return Vector3.down;
		}
	}

	public int GetEmptyPieceCount()
	{
		return Boards.Count(bd => bd.IsFillable && bd.Piece == null);
	}

	internal int GetRandomColorIndex()
	{
		return colorIndices[UnityEngine.Random.Range(0, colorIndices.Count)];
	}

	/// <summary>The matchable boards of that colour beside bd in its row (both sides for NONE), bd left out.</summary>
	public List<Board> GetRowMatchableBoards(Board bd, int colorIndex, JMF_DIRECTION dir)
	{
		List<Board> linked = new List<Board>();
		if (dir != JMF_DIRECTION.RIGHT) AddLinked(linked, bd, JMF_DIRECTION.LEFT, colorIndex);
		if (dir != JMF_DIRECTION.LEFT) AddLinked(linked, bd, JMF_DIRECTION.RIGHT, colorIndex);
		return linked;
	}

	/// <summary>The matchable boards of that colour beside bd in its column (both sides for NONE), bd left out.</summary>
	public List<Board> GetColMatchableBoards(Board bd, int colorIndex, JMF_DIRECTION dir)
	{
		List<Board> linked = new List<Board>();
		if (dir != JMF_DIRECTION.UP) AddLinked(linked, bd, JMF_DIRECTION.DOWN, colorIndex);
		if (dir != JMF_DIRECTION.DOWN) AddLinked(linked, bd, JMF_DIRECTION.UP, colorIndex);
		return linked;
	}

	static void AddLinked(List<Board> linked, Board bd, JMF_DIRECTION dir, int colorIndex)
	{
		for (Board next = bd[dir]; next != null && next.IsMatchable && next.ColorIndex == colorIndex; next = next[dir])
		{
			linked.Add(next);
		}
	}

	/// <summary>The first square of four matchable boards of one colour that holds bd (bd included), else empty.</summary>
	public List<Board> GetSquareMatchableBoards(Board bd, Board origin)
	{
		int[,] corners = { { -1, -1 }, { -1, 0 }, { 0, -1 }, { 0, 0 } };
		for (int i = 0; i < 4; ++i)
		{
			List<Board> square = new List<Board>();
			for (int dx = 0; dx < 2; ++dx)
				for (int dy = 0; dy < 2; ++dy)
				{
					Board b = GetBoard(bd.X + corners[i, 0] + dx, bd.Y + corners[i, 1] + dy);
					if (b != null && b.IsMatchable && b.ColorIndex == origin.ColorIndex) square.Add(b);
				}
			if (square.Count == 4) return square;
		}
		return new List<Board>();
	}

	bool HasMatchAt(Board bd)
	{
		if (!bd.IsMatchable) return false;
		return GetRowMatchableBoards(bd, bd.ColorIndex, JMF_DIRECTION.NONE).Count >= 2
			|| GetColMatchableBoards(bd, bd.ColorIndex, JMF_DIRECTION.NONE).Count >= 2
			|| (isTwoTwoAvailiable && GetSquareMatchableBoards(bd, bd).Count == 4);
	}

	/// <summary>
	/// A pair of neighbouring cells whose swap would match, or null when there is none. Combinations are
	/// left out: IsCombinable readies the pieces' powers, so it is asked only when a pair is really swapped.
	/// </summary>
	public Board[] FindMatchableMove()
	{
		foreach (Board a in Boards)
		{
			if (!a.IsPieceMovable) continue;
			foreach (JMF_DIRECTION dir in new[] { JMF_DIRECTION.RIGHT, JMF_DIRECTION.UP })
			{
				Board b = a[dir];
				if (b == null || !b.IsPieceMovable) continue;
				// A trial swap: the cells keep their match-check flags, so that a later match forms its
				// piece where the pieces really moved.
				bool checkA = a.IsNeedMatchCheck, checkB = b.IsNeedMatchCheck;
				Board.SwapPieces(a, b);
				bool matched = HasMatchAt(a) || HasMatchAt(b);
				Board.SwapPieces(a, b);
				a.IsNeedMatchCheck = checkA;
				b.IsNeedMatchCheck = checkB;
				if (matched) return new[] { a, b };
			}
		}
		return null;
	}

	#endregion

	#region Level

	/// <summary>
	/// Starts the level: builds its board, gives it its allowed moves, raises OnGameReady and
	/// OnGameStart and lets the pumps run from dropping.
	/// </summary>
	public void StartGame(Level level)
	{
		StopAllCoroutines();
		CurrentLevel = level;
		State = JMF_GAMESTATE.READY;
		Score = 0;
		Stars = 0;
		ComboCount = 1;
		CallJumpCnt = 0;
		UseItemCnt = 0;
		howManyFlyingTwotwo = 0;
		AllowedMoves = level.allowedMoves > 0 ? level.allowedMoves : 20;
		RemainMoves = AllowedMoves;
		BlockerCounts = new int[16];
		JewelMatchCounts = new int[6];
		SpecialMatchCounts = new int[6];
		TreasureCounts = new int[6];
		twotwoCount = 0;
		ChameleonCount = 0;
		multiColorBlockerMatchCount = 0;
		fixedMultiBlockerCount = 0;
		collectHiddenBlockCount = 0;
		movingMoleCount = 0;
		PuzzleCount = 0;
		collectedBlockForSpecialOffer = level.collectedBlockForSpecialOffer;
		SpecialOfferPump.processing = false;
		colorIndices = Enumerable.Range(0, level.colorCount > 0 ? Mathf.Min(level.colorCount, 6) : 6).ToList();

		BuildBoard(level);
		Drops.Lay(this, level);
		UnderLayers.Lay(this, level);
		hasPortalLevel = Boards.Any(bd => bd.PortalType != PORTAL_TYPE.NONE);
		// A cake stands on the board as its four quarters; its A quarter counts it.
		CakeCount = GetBoards<CakePanelA>().Count;
		BurstCakeCount = GetBoards<BurstCakePanelA>().Count;
		isBurstCakeLevel = BurstCakeCount > 0;
		// The boss stands on the board as its panels, whose durability is its health.
		List<Board> boss = GetBoards<BossPanel>();
		BossHealth = boss.Count > 0 ? boss.Max(bd => bd.Panel.Durability) : 0;
		if (boss.Count > 0) DataBuilderTypes.Boss.Current = new DataBuilderTypes.Boss { type = ((BossPanel)boss[0].PND).BossType };

		if (JMFRelay.OnGameReady != null) JMFRelay.OnGameReady();
		State = JMF_GAMESTATE.PLAY;
		if (JMFRelay.OnGameStart != null) JMFRelay.OnGameStart();
		SetPump(dropPump);
	}

	/// <summary>
	/// Builds the 9×9 board from the level's layout: rows from the top, tokens split by spaces, each
	/// "piece" or "piece/panel". A piece is "." (a normal piece of a random colour), "-" (none), a
	/// colour letter r y g b p o (a normal piece of that colour) or a kind's name without "Piece"
	/// with an optional ":colour" (for example "Vertical:r"). A panel is a kind's name without "Panel"
	/// with an optional durability (after "_" when the name ends in a digit) and ":colour" (for example
	/// "Cage1", "JamJar3:b", "ColorPie5_4"). "x" is an empty cell (EmptyPanel, no piece). Without a
	/// layout every cell is a basic panel with a random normal piece. Random pieces never make a line
	/// of three. A token may end in "/ShadedN", a shaded layer under the cell that takes N hits beyond
	/// the last (for example "r/Shaded1", "./Cage1/Shaded").
	/// </summary>
	void BuildBoard(Level level)
	{
		foreach (Board bd in Boards)
		{
			if (bd.Piece != null) bd.Piece.Release();
			if (bd.Panel != null) bd.Panel.Release();
		}

		for (int y = 0; y < Height; ++y)
			for (int x = 0; x < Width; ++x)
				boards[x, y] = new Board(this, new Point(x, y), transform.position + new Vector3((x - 4) * Size, (y - 4) * Size, 0));

		for (int y = 0; y < Height; ++y)
		{
			string[] tokens = level.layout != null && level.layout.Length > Height - 1 - y
				? level.layout[Height - 1 - y].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)
				: new string[0];
			for (int x = 0; x < Width; ++x)
			{
				BuildCell(boards[x, y], x < tokens.Length ? tokens[x] : ".");
			}
		}
	}

	void BuildCell(Board bd, string token)
	{
		int shade = token.IndexOf("/Shaded");
		if (shade >= 0)
		{
			string life = token.Substring(shade + "/Shaded".Length);
			bd.ShadedDurability = life.Length > 0 ? int.Parse(life) : 0;
			token = token.Substring(0, shade);
		}
		if (token == "x")
		{
			bd.ResetPanel(GetPanelType<EmptyPanel>(), -1, -1);
			return;
		}

		string[] parts = token.Split('/');
		if (parts.Length > 1)
		{
			string name = parts[1];
			int colorIndex = SplitColor(ref name);
			int separator = name.IndexOf('_');
			string digits = separator >= 0 ? name.Substring(separator + 1) : new string(name.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
			name = separator >= 0 ? name.Substring(0, separator) : name.Substring(0, name.Length - digits.Length);
			PanelDefinition pnd = PanelTypes.First(p => p.GetType().Name == name + "Panel" || p.GetType().Name == name);
			bd.ResetPanel(pnd, digits.Length > 0 ? int.Parse(digits) : 0, colorIndex);
		}
		else
		{
			bd.ResetPanel(GetPanelType<BasicPanel>(), -1, -1);
		}

		string piece = parts[0];
		if (piece == "-" || !bd.IsFillable) return;
		if (piece == ".")
		{
			bd.ResetPiece(GetPieceType<NormalPiece>(), GetColorWithoutLine(bd));
			return;
		}
		if (piece.Length == 1 && ColorLetters.IndexOf(piece[0]) >= 0)
		{
			bd.ResetPiece(GetPieceType<NormalPiece>(), ColorLetters.IndexOf(piece[0]));
			return;
		}
		int color = SplitColor(ref piece);
		PieceDefinition pd = PieceTypes.First(p => p.GetType().Name == piece + "Piece" || p.GetType().Name == piece);
		bd.ResetPiece(pd, color >= 0 ? color : GetRandomColorIndex());
	}

	const string ColorLetters = "rygbpo";

	static int SplitColor(ref string name)
	{
		int colon = name.IndexOf(':');
		if (colon < 0) return -1;
		int colorIndex = ColorLetters.IndexOf(name[colon + 1]);
		name = name.Substring(0, colon);
		return colorIndex;
	}

	/// <summary>A random colour that doesn't make a line of three with the two cells left of or below bd.</summary>
	int GetColorWithoutLine(Board bd)
	{
		List<int> colors = colorIndices.Where(c => !MakesLine(bd, c)).ToList();
		if (colors.Count == 0) return GetRandomColorIndex();
		return colors[UnityEngine.Random.Range(0, colors.Count)];
	}

	/// <summary>Whether every goal of the level is met (the first star's score when it has no goal).</summary>
	public bool IsClearedLevel(Level level)
	{
		bool hasGoal = false;
		bool met = true;
		// A goal the level sets counts toward "met"; a level with none clears on the first star.
		Action<bool, bool> goal = (isSet, reached) =>
		{
			if (!isSet) return;
			hasGoal = true;
			met &= reached;
		};
		goal(level.isClearNormalBlockGame && level.numToGet != null, Reached(JewelMatchCounts, level.numToGet));
		goal(level.isClearBlockerGame && level.blockers != null, Reached(BlockerCounts, level.blockers));
		goal(level.isCollectSinkerGame && level.sinkers != null, Reached(TreasureCounts, level.sinkers));
		goal(level.isCollectBoosterGame && level.specialPieces != null, Reached(SpecialMatchCounts, level.specialPieces));
		goal(level.isTwoTwoGame, twotwoCount >= level.twoTwoPieceCount);
		goal(level.isClearChameleonGame, ChameleonCount >= level.chameleonTargetCount);
		goal(level.isClearMultiColorBlocker, multiColorBlockerMatchCount >= level.multiColorBlockerTargetCount);
		goal(level.isClearCageGame, CagePanel.TotalCount <= 0);
		goal(level.isClearBigBlokcerGame, CakeCount + BurstCakeCount <= 0);
		goal(level.isClearIncreaserGame, CaramelPanel.TotalCount <= 0);
		goal(level.isClearColorMatchBlocker, ColorIcingPanel.TotalCount <= 0);
		goal(level.isClearFixedMultiBlocker, fixedMultiBlockerCount >= level.fixedMultiBlockerTargetCount);
		goal(level.isClearHiddenPiece, collectHiddenBlockCount >= level.hiddnePieceTargetCount);
		goal(level.isMovingMoleGame, movingMoleCount >= level.movingMoleTargetCount);
		goal(level.isClearUnderLayerGame, UnderLayerCount <= 0);
		goal(level.puzzleInfos != null, PuzzleCount <= 0);
		goal(level.isBossGame, BossHealth <= 0);
		if (!hasGoal) return level.scoreToReach != null && level.scoreToReach.Length > 0 && Score >= level.scoreToReach[0];
		return met;
	}

	/// <summary>Whether each count has reached its target (no targets: nothing to reach).</summary>
	static bool Reached(int[] counts, int[] targets)
	{
		if (targets == null) return true;
		for (int i = 0; i < targets.Length; ++i)
			if (counts[i] < targets[i]) return false;
		return true;
	}

	public bool IsFailLevel()
	{
		return RemainMoves <= 0;
	}

	public void AddExtraMoves(int count)
	{
		AllowedMoves += count;
		RemainMoves += count;
		if (JMFRelay.OnChangeRemainMove != null) JMFRelay.OnChangeRemainMove(RemainMoves);
	}

	/// <summary>Ends the level: saves the record and the win streak and raises OnGameOver with the stars and score.</summary>
	internal void EndGame(bool isWin)
	{
		State = isWin ? JMF_GAMESTATE.CLEAR : JMF_GAMESTATE.FAIL;
		Record record = DataContainer<Root>.Data.gameData.record;
		if (isWin)
		{
			record.CurrentClearLevel = Mathf.Max(record.CurrentClearLevel, CurrentLevel.GlobalIndex);
			while (record.LevelStars.Count < CurrentLevel.GlobalIndex) record.LevelStars.Add(0);
			int index = CurrentLevel.GlobalIndex - 1;
			record.LevelStars[index] = Mathf.Max(record.LevelStars[index], Mathf.Max(Stars, 1));
		}
		// A cleared level adds one to the win streak and a failed one ends it; the record saves on the set.
		DataContainer<Root>.Data.StraightWinCount = isWin ? DataContainer<Root>.Data.StraightWinCount + 1 : 0;
		if (JMFRelay.OnGameOver != null) JMFRelay.OnGameOver(isWin, Stars, (int)Score);
	}

	public void Pause()
	{
		if (State == JMF_GAMESTATE.PAUSE) return;
		stateBeforePause = State;
		State = JMF_GAMESTATE.PAUSE;
	}

	public void Resume()
	{
		if (State == JMF_GAMESTATE.PAUSE) State = stateBeforePause;
	}

	#endregion

	#region Pumps and scores

	void Update()
	{
		if (pump == null || State == JMF_GAMESTATE.PAUSE) return;
		SetPump(pump.Next());
	}

	/// <summary>Makes the pump the current one; a pump that takes over is reset first.</summary>
	internal void SetPump(GamePump next)
	{
		if (next != pump && next != null) next.ResetPump();
		pump = next;
	}

	public void IncreaseCombo()
	{
		ComboCount++;
	}

	public void IncreaseScore(int score, Point pt, int colorIndex)
	{
		if (score == 0) return;
		Score += score;
		if (JMFRelay.OnChangeScore != null) JMFRelay.OnChangeScore(Score);

		int stars = 0;
		if (CurrentLevel.scoreToReach != null)
		{
			stars = CurrentLevel.scoreToReach.Count(s => Score >= s);
		}
		if (stars > Stars)
		{
			Stars = stars;
			if (JMFRelay.OnAchieveStar != null) JMFRelay.OnAchieveStar(Stars);
		}
	}

	/// <summary>The matched boards hit their splash-hitable neighbours (blockers and the boss beside a match).</summary>
	public void SplashHit(List<Board> boards, int colorIndex)
	{
		HashSet<Board> hit = new HashSet<Board>();
		foreach (Board bd in boards)
		{
			foreach (JMF_DIRECTION dir in new[] { JMF_DIRECTION.UP, JMF_DIRECTION.DOWN, JMF_DIRECTION.LEFT, JMF_DIRECTION.RIGHT })
			{
				Board next = bd[dir];
				if (next == null || boards.Contains(next)) continue;
				if (!(next.PND is BossPanel) && (next.PD == null || !next.PD.isSplashHitable)) continue;
				if (hit.Add(next)) next.Hit();
			}
		}
	}

	/// <summary>A hit on a cell of the boss: it loses one health (not below 0), and its panels show what is left.</summary>
	internal void HitBoss()
	{
		if (BossHealth <= 0) return;
		BossHealth--;
		foreach (Board bd in GetBoards<BossPanel>()) bd.Panel.Durability = BossHealth;
	}

	public void SetAvailableDestroyForBoss()
	{
		availableDestroyForBoss = true;
	}

	public void SetAvailableDestroyForLavaCake()
	{
		availableDestroyForLavaCake = true;
	}

	public void SetAvailableDestroyForPancakeFountain()
	{
		availableDestroyForPancakeFountain = true;
	}

	/// <summary>Takes the permission that SetAvailableDestroyFor… gave (one destroy a turn for these kinds).</summary>
	internal bool TakeAvailableDestroy(Type panelType)
	{
		bool available;
		if (panelType.Name.StartsWith("Boss")) { available = availableDestroyForBoss; availableDestroyForBoss = false; }
		else if (panelType.Name.StartsWith("LavaCake")) { available = availableDestroyForLavaCake; availableDestroyForLavaCake = false; }
		else { available = availableDestroyForPancakeFountain; availableDestroyForPancakeFountain = false; }
		return available;
	}

	#endregion

	#region Input, hint and shuffle

	/// <summary>
	/// Swaps the piece at from with its neighbour toward dir. A swap that matches (or combines two
	/// special pieces) costs a move and fires OnPlayerMove and OnChangeRemainMove; one that doesn't
	/// swaps back and costs nothing. Returns whether the swap was taken as a move.
	/// </summary>
	public bool Swipe(Point from, JMF_DIRECTION dir)
	{
		if (State != JMF_GAMESTATE.PLAY || pump != idlePump || swapping || !IsAllBoardStable) return false;
		Board a = GetBoard(from.X, from.Y);
		Board b = a == null ? null : a[dir];
		if (b == null || !a.IsPieceMovable || !b.IsPieceMovable) return false;

		StopSuggestPiece();
		if (OnSwipeEffect != null) OnSwipeEffect(a.Position, dir);
		GamePiece ga = a.Piece, gb = b.Piece;
		// A swap goes both ways: when the dragged piece doesn't combine with the other, the other may.
		bool combination = ga.PD.IsCombinable(ga, gb);
		bool reversed = !combination && gb.PD.IsCombinable(gb, ga);
		combination |= reversed;
		Board.SwapPieces(a, b);
		bool matched = combination || HasMatchAt(a) || HasMatchAt(b);
		swapping = true;

		Board.MovePiece(ga, b.Position, Board.DropTime);
		Board.MovePiece(gb, a.Position, Board.DropTime, () =>
		{
			if (!matched)
			{
				Board.SwapPieces(a, b);
				Board.MovePiece(ga, a.Position, Board.DropTime);
				Board.MovePiece(gb, b.Position, Board.DropTime, () => swapping = false);
				return;
			}

			swapping = false;
			RemainMoves--;
			isMoveActionCall = false;
			if (JMFRelay.OnPlayerMove != null) JMFRelay.OnPlayerMove();
			if (JMFRelay.OnChangeRemainMove != null) JMFRelay.OnChangeRemainMove(RemainMoves);
			a.IsNeedMatchCheck = true;
			b.IsNeedMatchCheck = true;
			if (combination)
			{
				if (reversed) gb.PD.PerformCombinationPower(b, a, gb, ga);
				else ga.PD.PerformCombinationPower(a, b, ga, gb);
				SetPump(dropPump);
			}
			else
			{
				SetPump(matchPump);
			}
		});
		return matched;
	}

	/// <summary>A tap on a cell, taken only while the game waits for the player (as Swipe): fires OnClickPanel, and OnClickPiece when a piece stands there.</summary>
	public void Tap(Point pt)
	{
		if (State != JMF_GAMESTATE.PLAY || pump != idlePump || swapping || !IsAllBoardStable) return;
		Board bd = GetBoard(pt.X, pt.Y);
		if (bd == null) return;
		StopSuggestPiece();
		if (JMFRelay.OnClickPanel != null) JMFRelay.OnClickPanel(pt);
		if (bd.Piece != null && JMFRelay.OnClickPiece != null) JMFRelay.OnClickPiece(pt);
	}

	/// <summary>Counts idle time; after 5 s a matchable move is suggested.</summary>
	internal void UpdateSuggest()
	{
		idleTime += Time.deltaTime;
		if (idleTime < 5f || SuggestedBoards.Count > 0) return;
		Board[] move = FindMatchableMove();
		if (move != null) SuggestedBoards.AddRange(move);
	}

	public void StopSuggestPiece()
	{
		idleTime = 0f;
		SuggestedBoards.Clear();
	}

	internal bool HasMatchableMove()
	{
		return FindMatchableMove() != null;
	}

	/// <summary>
	/// Mixes the pieces that don't ignore shuffle among their cells until a move can match and
	/// nothing matches as it stands, moves them there and fires OnShuffle; the state is SHUFFLE
	/// until they arrive.
	/// </summary>
	public void Shuffle()
	{
		State = JMF_GAMESTATE.SHUFFLE;
		if (JMFRelay.OnShuffle != null) JMFRelay.OnShuffle();

		List<Board> cells = Boards.Where(bd => bd.IsPieceMovable && !bd.PD.ignoreShuffle).ToList();
		List<GamePiece> pieces = cells.Select(bd => bd.Piece).ToList();
		for (int tries = 0; tries < 100; ++tries)
		{
			List<GamePiece> pool = pieces.OrderBy(gp => UnityEngine.Random.value).ToList();
			foreach (Board bd in cells)
			{
				GamePiece gp = pool.FirstOrDefault(p => !MakesLine(bd, p.ColorIndex)) ?? pool[0];
				pool.Remove(gp);
				bd.SetPiece(gp);
			}
			if (HasMatchableMove()) break;
		}

		foreach (Board bd in cells)
		{
			bd.IsNeedMatchCheck = true;
			Board.MovePiece(bd.Piece, bd.Position, 0.3f);
		}
		StartCoroutine(CoEndShuffle(0.3f));
	}

	/// <summary>Whether colour c at bd makes a line of three with the two cells left of or below it.</summary>
	static bool MakesLine(Board bd, int c)
	{
		return (bd.Left != null && bd.Left.ColorIndex == c && bd.Left.Left != null && bd.Left.Left.ColorIndex == c)
			|| (bd.Bottom != null && bd.Bottom.ColorIndex == c && bd.Bottom.Bottom != null && bd.Bottom.Bottom.ColorIndex == c);
	}

	IEnumerator CoEndShuffle(float time)
	{
		yield return new WaitForSeconds(time);
		State = JMF_GAMESTATE.PLAY;
	}

	#endregion
}
