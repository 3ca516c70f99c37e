using System.Linq;
using PriveLio;
using Xunit;
using static Play;

/// <summary>The drops (reverse gravity, drop directions, portals) and the layers under the pieces (puzzles, shaded cells), run through the start on levels 25 to 29.</summary>
public class DropTests
{
	[Fact]
	public void OnAReverseGravityLevelPiecesRiseAndNewOnesComeInAtTheBottom()
	{
		var host = Open(25);
		CloseLesson(host);
		string below = Row(host, 3), above = Row(host, 5);
		Do(host, "swipe 3 4 right");
		Run(2);
		Assert.Equal(24, host.Play.GM.RemainMoves);
		// The pieces under x 1..3 rose one row; nothing above the match moved.
		Assert.Equal(below.Substring(1, 3), Row(host, 4).Substring(1, 3));
		Assert.Equal(above, Row(host, 5));
		Assert.Contains("gravity: rows 0-8 rise", host.Screen());
	}

	[Fact]
	public void DropDirectionsSplitTheBoardAtTheReverseGravityLine()
	{
		var host = Open(27);
		CloseLesson(host);
		var gm = host.Play.GM;
		Assert.Equal(1, gm[4, 0].dropDirection);
		Assert.Equal(0, gm[4, 8].dropDirection);
		Assert.Equal(3, GameManager.reverseGravityY);
		string rising = Cell(host, 4, 2), falling = Cell(host, 4, 6);
		// A column of three across the line, at y 3..5.
		Do(host, "swipe 4 5 right");
		Run(2);
		Assert.Equal(rising, Cell(host, 4, 3));
		Assert.Equal(falling, Cell(host, 4, 4));
	}

	[Fact]
	public void OnAPortalLevelPiecesLeaveAtTheOutPortalsAndComeInAtTheirInPortals()
	{
		var host = Open(26);
		Do(host, "button Skip");
		Assert.True(host.Play.GM.hasPortalLevel);
		Assert.Contains("portals (out -> in): 0,5 -> 7,3, 1,5 -> 8,3", host.Screen());
		string out0 = Cell(host, 0, 5), out1 = Cell(host, 1, 5), above0 = Cell(host, 0, 6);
		// A row of three at x 6..8 under the holes: x 6 gets a new piece, x 7 and 8 the OUT portals' ones.
		Do(host, "swipe 8 2 up");
		Run(3);
		Assert.Equal(out0, Cell(host, 7, 3));
		Assert.Equal(out1, Cell(host, 8, 3));
		Assert.Equal(above0, Cell(host, 0, 5));
		Assert.Equal("#", Cell(host, 7, 4));
	}

	[Fact]
	public void APuzzleIsCollectedOnceTheShadesOverItAreGone()
	{
		var host = Open(28);
		Do(host, "button Skip");
		var gm = host.Play.GM;
		var picture = gm[1, 4].puzzle;
		Assert.Same(picture, gm[2, 4].puzzle);
		Assert.Equal(2, gm.PuzzleCount);
		Assert.Equal("2", GoalCount(host));
		Do(host, "swipe 3 4 right");
		Run(3);
		Assert.Equal(1, gm.PuzzleCount);
		Assert.True(gm[1, 4].puzzle == null && gm[2, 4].puzzle == null);
		// It flew to its goal and went back to the pool; the other one still lies under its shades.
		Assert.False(picture.activeSelf);
		Assert.Equal("1", GoalCount(host));
		Assert.True(gm[6, 8].IsShaded() && gm[6, 8].puzzle != null);
		Assert.Equal(JMF_GAMESTATE.PLAY, gm.State);
	}

	[Fact]
	public void AShadedCellLosesALifeAHitAndCountsTheUnderLayerGoalWhenGone()
	{
		var host = Open(29);
		var gm = host.Play.GM;
		Assert.Equal(11, gm.UnderLayerCount);
		Assert.Contains("1,4 life 2, 2,4 life 1", host.Screen());
		Do(host, "swipe 3 4 right");
		Run(3);
		// 1,4 had two lives and keeps one; 2,4 had one and is gone; the unshaded 3,4 counts nothing.
		Assert.Equal(0, gm[1, 4].ShadedDurability);
		Assert.False(gm[2, 4].IsShaded());
		Assert.Equal(10, gm.UnderLayerCount);
		Assert.Equal("10", GoalCount(host));
		Wallet.Gain("hammer", 1, "test");
		Do(host, "button item_hammer");
		Do(host, "tap 1 4");
		Run(3);
		Assert.False(gm[1, 4].IsShaded());
		Assert.Equal(9, gm.UnderLayerCount);
		Assert.Equal("9", GoalCount(host));
	}
}
