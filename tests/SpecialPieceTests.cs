using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Play;

/// <summary>
/// The special pieces: each forms from its match shape and clears what its power says when hit (levels 14
/// to 17), and each pair of the combination table does what its branch says (levels 21 and 22).
/// </summary>
public class SpecialPieceTests
{
	/// <summary>The pieces now on the cells that pass the test.</summary>
	static List<GamePiece> Pieces(Host host, Func<int, int, bool> where)
	{
		return host.Play.GM.Boards.Where(bd => bd.Piece != null && where(bd.X, bd.Y)).Select(bd => bd.Piece).ToList();
	}

	static bool OnBoard(Host host, GamePiece gp)
	{
		return host.Play.GM.Boards.Any(bd => bd.Piece == gp);
	}

	/// <summary>Runs the swipe; every target piece is gone afterwards and every survivor still on the board.</summary>
	static void Fire(Host host, string swipe, List<GamePiece> targets, List<GamePiece> survivors)
	{
		Assert.NotEmpty(targets);
		Do(host, swipe);
		Run(6);
		Assert.All(targets, gp => Assert.False(OnBoard(host, gp)));
		Assert.All(survivors, gp => Assert.True(OnBoard(host, gp)));
	}

	[Fact]
	public void AColumnOfFourMakesAHorizontalPieceThatClearsItsRow()
	{
		var host = Open(14);
		Do(host, "swipe 0 4 right");
		Run(2);
		Assert.Equal("Hr", Cell(host, 1, 2));
		Fire(host, "swipe 3 3 down", Pieces(host, (x, y) => y == 2 && x != 2 && x != 3),
			Pieces(host, (x, y) => y == 1 || (y == 3 && x >= 4)));
	}

	[Fact]
	public void AnLShapedMatchMakesABombThatClearsTheCellsAroundIt()
	{
		var host = Open(15);
		CloseLesson(host);
		Do(host, "swipe 3 4 left");
		Run(2);
		Assert.Equal("Br", Cell(host, 2, 4));
		Fire(host, "swipe 1 3 right", Pieces(host, (x, y) => Math.Abs(x - 2) + Math.Abs(y - 4) <= 2 && !(x == 2 && y == 3)),
			Pieces(host, (x, y) => y <= 1 || (y == 4 && x >= 5)));
	}

	[Fact]
	public void ATShapedMatchMakesAnXPieceThatClearsItsDiagonals()
	{
		var host = Open(16);
		Do(host, "swipe 4 2 up");
		Run(2);
		Assert.Equal("Xr", Cell(host, 4, 3));
		Fire(host, "swipe 7 3 left", Pieces(host, (x, y) => Math.Abs(x - 4) == Math.Abs(y - 3) && y != 3),
			Pieces(host, (x, y) => (x == 4 && y <= 1) || (y == 3 && x <= 2)));
	}

	[Fact]
	public void FiveInARowMakesARainbowThatClearsEveryPieceOfTheColourItIsSwappedWith()
	{
		var host = Open(17);
		CloseLesson(host);
		Do(host, "swipe 4 1 up");
		Run(2);
		Assert.Equal("Sr", Cell(host, 4, 2));
		int colour = host.Play.GM[4, 3].ColorIndex;
		Fire(host, "swipe 4 2 up", Pieces(host, (x, y) => host.Play.GM[x, y].ColorIndex == colour), new List<GamePiece>());
	}

	[Fact]
	public void APieceDraggedOntoARainbowCombinesAsTheRainbowDraggedOntoIt()
	{
		var host = Open(17);
		CloseLesson(host);
		Do(host, "swipe 4 1 up");
		Run(2);
		int colour = host.Play.GM[4, 3].ColorIndex;
		Fire(host, "swipe 4 3 down", Pieces(host, (x, y) => host.Play.GM[x, y].ColorIndex == colour), new List<GamePiece>());
	}

	[Fact]
	public void AVerticalPieceFiredWithATwotwoLeavesTheNextVerticalPieceItsColumn()
	{
		var host = Open(21);
		Do(host, "button Done");
		Run(1);
		var gm = host.Play.GM;
		gm[1, 3].ResetPiece(gm.GetPieceType<VerticalPiece>(), 3);
		var pair = gm[1, 3].Piece;
		Assert.True(gm.Swipe(new Point(1, 3), JMF_DIRECTION.RIGHT));
		// Once the pair's vertical piece is gone, while the pilot fish is still in the air, another vertical piece is hit.
		RunUntil(() => !OnBoard(host, pair), 3);
		Assert.Equal("Vg", Cell(host, 7, 0));
		var column = Pieces(host, (x, y) => x == 7 && y > 0);
		gm[7, 0].Hit();
		Run(3);
		Assert.All(column, gp => Assert.False(OnBoard(host, gp)));
	}

	[Fact]
	public void ABombSwappedWithALinePieceShowsTheLinesAndTheBombTogether()
	{
		var host = Open(22);
		Run(1);
		Assert.True(host.Play.GM.Swipe(new Point(6, 0), JMF_DIRECTION.RIGHT));
		SpecialEffect2 effect = null;
		RunUntil(() => (effect = EffectManager.ins.GetComponentsInChildren<SpecialEffect2>().FirstOrDefault()) != null, 2);
		Assert.True(effect.line.activeSelf);
		Assert.True(effect.bomb.activeSelf);
		Assert.True(effect.bombs[0].isPlaying && effect.bombs[1].isPlaying);
	}

	static bool Diagonal(int dx, int dy)
	{
		return Math.Abs(dx) == Math.Abs(dy);
	}

	/// <summary>The cells each branch clears, from the cell the dragged piece came to (dx, dy from it).</summary>
	static readonly Dictionary<string, Func<int, int, bool>> Branches = new Dictionary<string, Func<int, int, bool>>
	{
		{ "cross", (dx, dy) => dx == 0 || dy == 0 },
		{ "eight lines", (dx, dy) => dx == 0 || dy == 0 || Diagonal(dx, dy) },
		{ "big bomb", (dx, dy) => Math.Abs(dx) + Math.Abs(dy) <= 4 },
		{ "three rows and columns", (dx, dy) => Math.Abs(dx) <= 1 || Math.Abs(dy) <= 1 },
		{ "bomb and diagonals", (dx, dy) => Math.Abs(dx) + Math.Abs(dy) <= 2 || Diagonal(dx, dy) },
		{ "whole board", (dx, dy) => true },
	};

	[Theory]
	[InlineData(21, 1, 0, "Horizontal + Horizontal", "cross")]
	[InlineData(21, 6, 0, "Horizontal + Vertical", "cross")]
	[InlineData(21, 1, 3, "Horizontal + Twotwo", "pilot fish H_")]
	[InlineData(21, 6, 3, "X + X", "eight lines")]
	[InlineData(21, 1, 6, "X + Horizontal", "eight lines")]
	[InlineData(21, 6, 6, "X + Twotwo", "pilot fish X_")]
	[InlineData(22, 1, 0, "Bomb + Bomb", "big bomb")]
	[InlineData(22, 6, 0, "Bomb + Horizontal", "three rows and columns")]
	[InlineData(22, 1, 3, "Bomb + X", "bomb and diagonals")]
	[InlineData(22, 6, 3, "Bomb + Twotwo", "pilot fish BOMB_")]
	[InlineData(22, 1, 6, "SpecialFive + SpecialFive", "whole board")]
	[InlineData(22, 6, 6, "SpecialFive + Horizontal", "every piece of its colour")]
	public void TwoSpecialsSwappedIntoEachOtherCombine(int level, int x, int y, string pair, string branch)
	{
		var host = Open(level);
		if (level == 21)
			Do(host, "button Done");
		Run(1);
		var gm = host.Play.GM;
		Assert.Equal(pair.Replace(" ", ""), gm[x, y].PD.GetType().Name.Replace("Piece", "") + "+" + gm[x + 1, y].PD.GetType().Name.Replace("Piece", ""));
		var pairPieces = new List<GamePiece> { gm[x, y].Piece, gm[x + 1, y].Piece };
		var all = Pieces(host, (bx, by) => true);
		if (branch.StartsWith("pilot fish"))
		{
			// The pilot fish flies to a piece and fires the other piece's power there: a line, the
			// diagonals or the bomb's area, many more pieces than the pair.
			Fire(host, "swipe " + x + " " + y + " right", pairPieces, new List<GamePiece>());
			Run(4);
			Assert.True(all.Count(gp => !OnBoard(host, gp)) >= 8, branch);
			return;
		}
		if (branch == "every piece of its colour")
		{
			// The normal pieces of the other piece's colour turn into its kind and fire.
			int colour = gm[x + 1, y].ColorIndex;
			Fire(host, "swipe " + x + " " + y + " right", Pieces(host, (bx, by) => gm[bx, by].PD is NormalPiece && gm[bx, by].ColorIndex == colour),
				new List<GamePiece>());
			return;
		}
		var area = Branches[branch];
		Fire(host, "swipe " + x + " " + y + " right", Pieces(host, (bx, by) => area(bx - (x + 1), by - y)), new List<GamePiece>());
		if (branch != "whole board") Assert.Contains(all, gp => OnBoard(host, gp));
	}
}
