using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The panels that the pumps run and the sinkers, through the start on levels 18, 19, 20, 23 and 24: the jam
/// jar, the cookie cutter, the colour pies and the sinker goal; and the panel goals of the trial levels 31 to
/// 34: cages, cakes, caramel, icing and snow.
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

	[Fact]
	public void CagesTakeTheHitsForTheirPiecesAndTheCageGoalCountsThemToAClear()
	{
		var host = Open(31);
		Run(1);
		var gm = host.Play.GM;
		Assert.Equal("2", GoalCount(host));
		Do(host, "swipe 3 5 down");
		Run(3);
		// The two caged reds of the row stay; their cages are gone.
		Assert.IsType<BasicPanel>(gm[1, 4].PND);
		Assert.IsType<BasicPanel>(gm[2, 4].PND);
		Assert.Equal("rr", Cell(host, 1, 4) + Cell(host, 2, 4));
		Assert.Equal("0", GoalCount(host));
		Assert.Equal(JMF_GAMESTATE.CLEAR, gm.State);
	}

	[Fact]
	public void ACakeTakesEveryHitOnAQuarterAndGoesWithAllFourAndItsGoalCountsIt()
	{
		// The lesson's column of four hits two quarters of the burst cake: two of its three hits.
		var host = Open(32);
		var gm = host.Play.GM;
		Assert.Equal("icon_goal_burstcake", host.Play.Overlay.mission.multiTargets[0].transform.Find("Icon").GetComponent<tk2dSprite>().spriteName);
		Assert.Equal("1", GoalCount(host));
		Do(host, "swipe 5 5 left");
		Run(3);
		Assert.All(new[] { gm[4, 4], gm[5, 4], gm[4, 3], gm[5, 3] }, bd => Assert.Equal(0, bd.Panel.Durability));
		Assert.Equal("1", GoalCount(host));
		Do(host, "swipe 6 2 up");
		Run(6);
		Assert.Empty(gm.GetBoards<CakePanel>());
		Assert.Equal(0, gm.BurstCakeCount);
		Assert.Equal("0", GoalCount(host));
		Assert.Equal(JMF_GAMESTATE.CLEAR, gm.State);

		// A cake (not a burst cake) has a goal of its own.
		host = Open(33);
		gm = host.Play.GM;
		Assert.Equal("icon_goal_icecreamcake", host.Play.Overlay.mission.multiTargets[0].transform.Find("Icon").GetComponent<tk2dSprite>().spriteName);
		Do(host, "swipe 3 5 down");
		Run(3);
		Assert.Empty(gm.GetBoards<CakePanel>());
		Assert.Equal("0", GoalCount(host));
		Assert.Equal(JMF_GAMESTATE.CLEAR, gm.State);
	}

	[Fact]
	public void CaramelIcingAndSnowHitUnderTheirPiecesCountTheirGoals()
	{
		var host = Open(34);
		Run(1);
		var gm = host.Play.GM;
		Assert.Equal(new[] { "1", "1", "1" }, Enumerable.Range(0, 3).Select(i => GoalCount(host, i)));
		Do(host, "swipe 3 5 down");
		Run(3);
		Assert.Equal(1, gm.fixedMultiBlockerCount);
		Assert.Equal(new[] { "0", "0", "0" }, Enumerable.Range(0, 3).Select(i => GoalCount(host, i)));
		Assert.Equal(JMF_GAMESTATE.CLEAR, gm.State);
	}
}
