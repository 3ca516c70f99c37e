using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The panels that the pumps run and the sinkers, through the start on levels 18, 19, 20, 23 and 24: the jam
/// jar, the cookie cutter, the colour pies and the sinker goal.
/// </summary>
public class PanelTests
{
	[Fact]
	public void AJamJarTakesOnlyPiecesOfItsColourAndBurstsAtZeroFreeingItsCell()
	{
		var host = Open(18);
		CloseLesson(host);
		Run(1);
		var gm = host.Play.GM;
		// The yellow piece above the red jar is left where it is.
		Assert.IsType<JamJarPanel>(gm[4, 0].PND);
		Assert.Equal(1, gm[4, 0].Panel.GO.GetComponent<JamJar>().Durability);
		Assert.Equal("y", Cell(host, 4, 1));
		Assert.Equal("jr", Cell(host, 4, 0));

		// The yellow row goes; the red above falls onto the jar.
		Do(host, "swipe 3 2 down");
		Run(5);
		Assert.IsType<BasicPanel>(gm[4, 0].PND);
		Assert.NotEqual(".", Cell(host, 4, 0));
		Assert.Equal(19, gm.RemainMoves);
	}

	[Fact]
	public void ACookieCutterBreaksUnderAPieceOfItsColourOnly()
	{
		var host = Open(19);
		Run(1);
		var gm = host.Play.GM;
		Assert.IsType<CookieCutterPanel>(gm[4, 0].PND);
		Assert.Equal("cr", Cell(host, 4, 0));
		Assert.Equal("y", Cell(host, 4, 1));

		Do(host, "swipe 3 2 down");
		Run(3);
		Assert.IsType<BasicPanel>(gm[4, 0].PND);
		Assert.NotEqual(".", Cell(host, 4, 0));
	}

	[Fact]
	public void AColourPieWithAllSectionsFilledExplodesAndCountsItsGoal()
	{
		var host = Open(20);
		Run(1);
		var gm = host.Play.GM;
		Assert.Equal("2", GoalCount(host));

		// The match fills the last section of the left pie and one of the two left in the right pie.
		Do(host, "swipe 3 2 down");
		Run(3);
		Assert.IsType<BasicPanel>(gm[4, 1].PND);
		Assert.IsType<ColorPie5>(gm[5, 1].PND);
		Assert.Equal(1, gm[5, 1].Panel.Durability);
		Assert.Equal(1, gm.multiColorBlockerMatchCount);
		Assert.Equal("1", GoalCount(host));

		// The six-colour pie is named in the layout as well, and its burst clears the level.
		host = Open(24);
		CloseLesson(host);
		Run(1);
		gm = host.Play.GM;
		Assert.IsType<ColorPie6>(gm[4, 1].PND);
		Do(host, "swipe 3 2 down");
		Run(3);
		Assert.Equal(1, gm.multiColorBlockerMatchCount);
		Assert.Equal("0", GoalCount(host));
		// The burst hits the whole board; the level ends once it has settled.
		Run(10);
		Assert.Equal(JMF_GAMESTATE.CLEAR, gm.State);
	}

	[Fact]
	public void ASinkerReachingItsGoalCellIsCollectedAndCountsItsGoalDown()
	{
		var host = Open(23);
		CloseLesson(host);
		Run(1);
		var gm = host.Play.GM;
		// Above its goal cell the sinker stays on the board, uncounted.
		Assert.IsType<IcePopPiece>(gm[4, 3].PD);
		Assert.Equal("1", GoalCount(host));

		// The green column under it goes, and it falls to the goal cell.
		Do(host, "swipe 5 2 left");
		Run(3);
		Assert.Equal(1, gm.TreasureCounts[0]);
		Assert.DoesNotContain(gm.Boards, bd => bd.PD is TreasurePiece);
		Assert.NotEqual(".", Cell(host, 4, 0));
		Assert.Equal("0", GoalCount(host));
		Assert.Equal(JMF_GAMESTATE.CLEAR, gm.State);
	}
}
