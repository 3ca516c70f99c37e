using System.Collections.Generic;
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The items of the play overlay beyond the hammer, run through the start on level 1, whose layout is
/// fixed: select the item's button, tap cells, then look at the board, the wallet and the level's
/// item count.
/// </summary>
public class ItemTests
{
	/// <summary>The pieces standing on the cells now, by cell.</summary>
	static Dictionary<Point, GamePiece> Pieces(Host host, IEnumerable<Point> cells)
	{
		return cells.ToDictionary(pt => pt, pt => host.Play.GM[pt.X, pt.Y].Piece);
	}

	static IEnumerable<Point> Row(int y)
	{
		return Enumerable.Range(0, 9).Select(x => new Point(x, y));
	}

	static IEnumerable<Point> Column(int x)
	{
		return Enumerable.Range(0, 9).Select(y => new Point(x, y));
	}

	/// <summary>Whether the piece still stands anywhere on the board.</summary>
	static bool OnBoard(Host host, GamePiece piece)
	{
		return host.Play.GM.Boards.Any(bd => bd.Piece == piece);
	}

	[Fact]
	public void TheHoneyBrushClearsTheRowAndSpendsOnlyItself()
	{
		var host = Open(1);
		CloseLesson(host);
		Wallet.Gain("honey_brush", 2, "test");
		Wallet.Gain("honey_stick", 1, "test");
		var row = Pieces(host, Row(4));
		var column = Pieces(host, Column(4).Where(pt => pt.Y != 4));
		Do(host, "button item_spreader_brush");
		Assert.Equal("Honey Brush", host.Play.Overlay.itemText.text);
		Do(host, "tap 4 4");
		Run(3);
		Assert.All(row.Values, piece => Assert.False(OnBoard(host, piece)));
		Assert.All(column.Values, piece => Assert.True(OnBoard(host, piece)));
		Assert.Equal(1, Wallet.GetItemCount("honey_brush"));
		Assert.Equal(1, Wallet.GetItemCount("honey_stick"));
		Assert.Equal(1, host.Play.GM.UseItemCnt);
		Assert.Equal(20, host.Play.GM.RemainMoves);
		Assert.Equal("", host.Play.Overlay.itemText.text);
	}

	[Fact]
	public void TheHoneyStickClearsTheColumn()
	{
		var host = Open(1);
		CloseLesson(host);
		Wallet.Gain("honey_stick", 1, "test");
		var column = Pieces(host, Column(4));
		var row = Pieces(host, Row(4).Where(pt => pt.X != 4));
		Do(host, "button item_honey_stick");
		Do(host, "tap 4 4");
		Run(3);
		Assert.All(column.Values, piece => Assert.False(OnBoard(host, piece)));
		Assert.Equal(row, Pieces(host, row.Keys));
		Assert.Equal(0, Wallet.GetItemCount("honey_stick"));
		Assert.Equal(1, host.Play.GM.UseItemCnt);
		Assert.Equal(20, host.Play.GM.RemainMoves);
	}

	[Fact]
	public void TheMagicWandClearsEveryMatchablePieceOfTheTappedColour()
	{
		var host = Open(1);
		CloseLesson(host);
		Wallet.Gain("magic_wand", 1, "test");
		var all = host.Play.GM.Boards.ToDictionary(bd => bd.Piece, bd => Host.CellName(bd));
		Do(host, "button item_magic_wand");
		Do(host, "tap 2 0");
		Run(3);
		var greens = all.Where(p => p.Value == "g").Select(p => p.Key).ToList();
		Assert.Equal(16, greens.Count);
		Assert.All(greens, piece => Assert.False(OnBoard(host, piece)));
		Assert.Contains(all.Keys, piece => all[piece] != "g" && OnBoard(host, piece));
		Assert.Equal(0, Wallet.GetItemCount("magic_wand"));
		Assert.Equal(1, host.Play.GM.UseItemCnt);
	}

	[Fact]
	public void TheMysticPowderHitsTheCellsItIsGiven()
	{
		var host = Open(1);
		CloseLesson(host);
		Wallet.Gain("mystic_powder", 1, "test");
		// The cells it is given: the tapped one and the eight around it.
		var square = Pieces(host, from y in Enumerable.Range(3, 3) from x in Enumerable.Range(3, 3) select new Point(x, y));
		var outside = Pieces(host, new[] { new Point(1, 4), new Point(7, 4), new Point(2, 3), new Point(6, 5) });
		Do(host, "button item_mystic_powder");
		Do(host, "tap 4 4");
		Run(3);
		Assert.All(square.Values, piece => Assert.False(OnBoard(host, piece)));
		Assert.Equal(outside, Pieces(host, outside.Keys));
		Assert.Equal(0, Wallet.GetItemCount("mystic_powder"));
		Assert.Equal(1, host.Play.GM.UseItemCnt);
	}

	[Fact]
	public void TheChangeLollipopSwapsTwoPieces()
	{
		var host = Open(1);
		CloseLesson(host);
		Wallet.Gain("change_lollipop", 1, "test");
		var gm = host.Play.GM;
		var a = gm[0, 0].Piece;
		var b = gm[8, 8].Piece;
		Do(host, "button item_change_lollipop");
		Do(host, "tap 0 0");
		// The first tap only picks the piece.
		Assert.Equal(1, Wallet.GetItemCount("change_lollipop"));
		Do(host, "tap 8 8");
		Run(1);
		Assert.Same(b, gm[0, 0].Piece);
		Assert.Same(a, gm[8, 8].Piece);
		Assert.Equal("p", Host.CellName(gm[0, 0]));
		Assert.Equal("r", Host.CellName(gm[8, 8]));
		Assert.Equal(0, Wallet.GetItemCount("change_lollipop"));
		Assert.Equal(1, gm.UseItemCnt);
		Assert.Equal(20, gm.RemainMoves);
	}

	[Fact]
	public void ATapOnAHoleOrWhilePiecesFallChangesNothingAndSpendsNothing()
	{
		var host = new Host();
		// Level 1 with a hole at the bottom left.
		var level = DataContainer<Data.Root>.Data.themes.SelectMany(t => t.episodes).SelectMany(e => e.levels).First(l => l.GlobalIndex == 1);
		level.layout[8] = "x" + level.layout[8].Substring(1);
		Do(host, "level 1");
		CloseLesson(host);
		Wallet.Gain("hammer", 1, "test");
		var gm = host.Play.GM;
		Assert.Equal("#", Host.CellName(gm[0, 0]));
		Do(host, "button item_hammer");
		Do(host, "tap 0 0");
		Run(1);
		// A piece is knocked out at the bottom right; while its column falls, a tap does nothing.
		gm[8, 0].Hit();
		Run(0.15f);
		Assert.False(gm.IsAllBoardStable);
		var board = Pieces(host, gm.Boards.Select(bd => bd.PT).Where(pt => pt.X < 8));
		Do(host, "tap 4 4");
		Run(1);
		Assert.Equal(board, Pieces(host, board.Keys));
		Assert.Equal(1, Wallet.GetItemCount("hammer"));
		Assert.Equal(0, gm.UseItemCnt);
		// The hammer stays selected.
		Assert.Equal("Hammer", host.Play.Overlay.itemText.text);
	}

	[Fact]
	public void AnItemTappedWhileThePumpsGoFromADropToAMatchIsRefused()
	{
		var host = Open(14);
		var gm = host.Play.GM;
		Wallet.Gain("honey_brush", 1, "test");
		Wallet.Gain("honey_stick", 1, "test");
		Do(host, "button item_spreader_brush");
		Do(host, "tap 4 4");
		// The brush's row has refilled: the drop stage hands the settled board to the match stage.
		RunUntil(() => gm.Pump == gm.dropPump && gm.IsAllBoardStable, 5);
		Do(host, "button item_honey_stick");
		Do(host, "tap 2 2");
		Assert.Equal(1, Wallet.GetItemCount("honey_stick"));
		// Once the game waits for the player, the stick still selected takes the tap and the board refills.
		Run(2);
		Do(host, "tap 2 2");
		Assert.Equal(0, Wallet.GetItemCount("honey_stick"));
		RunUntil(() => gm.Pump == gm.idlePump, 10);
		Assert.DoesNotContain(gm.Boards, bd => bd.Piece == null);
	}
}
