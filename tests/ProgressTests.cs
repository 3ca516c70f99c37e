using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The play scene's progress jobs, run through the start on levels 7 to 10 of the data file: combo
/// words, the moves counter, the score bar, the TwotwoPiece's flight and the special offer gauge.
/// </summary>
public class ProgressTests
{
	/// <summary>Runs until the board waits for the player again, or the level is over.</summary>
	static void Settle(Host host)
	{
		var gm = host.Play.GM;
		RunUntil(() => (gm.Pump == gm.idlePump && gm.IsAllBoardStable) || gm.State == JMF_GAMESTATE.CLEAR || gm.State == JMF_GAMESTATE.FAIL, 10);
	}

	/// <summary>Swipes the first pair of cells that the game finds would match.</summary>
	static void SwipeAMatch(Host host)
	{
		Board[] move = host.Play.GM.FindMatchableMove();
		Assert.NotNull(move);
		Do(host, string.Format("swipe {0} {1} {2}", move[0].X, move[0].Y, move[1].X > move[0].X ? "right" : "up"));
		Settle(host);
	}

	/// <summary>Swipes through the game itself and runs frame by frame until a TwotwoPiece lands (its bounce sound); returns the cells being hit then.</summary>
	static List<Board> SwipeUntilLanding(Host host, int x, int y, JMF_DIRECTION dir)
	{
		Assert.True(host.Play.GM.Swipe(new Point(x, y), dir));
		for (int i = 0; i < 90; i++)
		{
			Engine.Log.Clear();
			Run(Engine.FrameLength);
			if (Engine.Log.Contains("sound: bounce"))
				return host.Play.GM.Boards.Where(bd => bd.State == BOARD_STATE.HIT).ToList();
		}
		Assert.Fail("no TwotwoPiece landed");
		return null;
	}

	/// <summary>Whether the moves counter pulses (its scale leaves 1) within the next second.</summary>
	static bool Pulses(TimeOrMove counter)
	{
		bool pulsed = false;
		for (int i = 0; i < 30; i++)
		{
			Run(Engine.FrameLength);
			pulsed |= counter.count.transform.localScale != Vector3.one;
		}
		return pulsed;
	}

	[Fact]
	public void ACascadeOfFiveShowsGreatAndRaisesTheBestCombo()
	{
		var host = Open(7);
		CloseLesson(host);
		var combos = new List<int>();
		JMFRelay.OnFinishCombo += combo => combos.Add(combo);
		var record = DataContainer<Data.Root>.Data.gameData.record;
		Assert.Equal(0, record.BestCombo);

		// The vertical three in column 0 drops a red, a purple, a yellow and a red into rows of three.
		Do(host, "swipe 1 2 left");
		RunUntil(() => combos.Count > 0, 6);
		Assert.Equal(new[] { 5 }, combos);
		Assert.Equal(5, record.BestCombo);
		Assert.Contains("word: great", host.Screen());
	}

	[Fact]
	public void TheMovesCounterShowsTheMovesLeftWarnsFromFiveAndStopsAtZero()
	{
		var host = Open(8);
		CloseLesson(host);
		var counter = host.Play.Overlay.moveRoot;
		Assert.Equal("MOVES", counter.clearCondition.text);
		Assert.Equal("6", counter.count.text);
		Assert.False(Pulses(counter));

		for (int left = 5; left >= 0; left--)
		{
			SwipeAMatch(host);
			Run(0.6f);
			Assert.Equal(left, host.Play.GM.RemainMoves);
			Assert.Equal(left.ToString(), counter.count.text);
			// From five down the counter pulses and turns red; at 0 it stops, back to its own size.
			Assert.Equal(left > 0, Pulses(counter));
			if (left > 0)
				Assert.True(counter.count.color.g < 0.9f);
		}
		Assert.Equal(Vector3.one, counter.count.transform.localScale);
		Assert.Equal(JMF_GAMESTATE.FAIL, host.Play.GM.State);
	}

	[Fact]
	public void OnALevelOfTwentyMovesTheBannerSlidesInAtFiveLeft()
	{
		var host = Open(11);
		Do(host, "button Done");
		Run(1);
		var warning = host.Play.Overlay.moveRoot.warningMessage;
		for (int i = 0; i < 20 && host.Play.GM.RemainMoves > 6; i++)
			SwipeAMatch(host);
		Assert.False(warning.activeSelf);

		SwipeAMatch(host);
		Assert.Equal(5, host.Play.GM.RemainMoves);
		Assert.True(warning.activeSelf);
		Run(5);
		Assert.False(warning.activeSelf);
	}

	[Fact]
	public void TheScoreBarWidensWithTheScoreAndLightsEachStarOnce()
	{
		var host = Open(8);
		CloseLesson(host);
		var bar = host.Play.ScoreBar;
		var gm = host.Play.GM;
		Assert.Equal(0f, bar.progressFg.dimensions.x);
		Assert.All(bar.stars, star => Assert.Equal("obj_star_progress_off", star.spriteName));

		// Stars at 50, 150 and 300: the bar is 172 wide at the third.
		int starSounds = 0;
		float width = 0;
		for (int move = 0; move < 6 && gm.Score < 300; move++)
		{
			Board[] next = move == 0 ? new[] { gm[3, 4], gm[4, 4] } : gm.FindMatchableMove();
			string screen = Do(host, string.Format("swipe {0} {1} {2}", next[0].X, next[0].Y, next[1].X > next[0].X ? "right" : "up"));
			Settle(host);
			Run(0.6f);
			starSounds += screen.Split('\n').Count(line => line == "log: sound: star_c") + Engine.Log.Count(line => line == "sound: star_c");
			Engine.Log.Clear();
			Assert.Equal(gm.Score.ToString(), bar.scoreText.text);
			Assert.Equal(Mathf.Min(172f, 172f * gm.Score / 300), bar.progressFg.dimensions.x, 3);
			Assert.True(bar.progressFg.dimensions.x > width);
			width = bar.progressFg.dimensions.x;
			int stars = new[] { 50, 150, 300 }.Count(s => gm.Score >= s);
			Assert.Equal(stars, starSounds);
			Assert.Equal(stars, bar.stars.Count(star => star.spriteName == "obj_star_progress_on"));
			Assert.All(bar.stars.Take(stars), star => Assert.True(star.GetComponentInChildren<ParticleSystem>().isPlaying));
		}
		Assert.True(gm.Score >= 300);
		Assert.Equal(172f, bar.progressFg.dimensions.x);
		Assert.Equal(3, starSounds);
	}

	[Fact]
	public void ASquareMakesATwotwoPieceThatFliesToAGoalCellOrElseToANormalPiece()
	{
		var host = Open(9);
		var gm = host.Play.GM;
		Assert.Equal("2", GoalCount(host, 0));
		Do(host, "swipe 3 2 left");
		Settle(host);
		Assert.Equal("Tb", Cell(host, 2, 1));

		// A row of three blues hits it; it flies to the only orange piece, the goal's.
		Assert.Equal("o", Cell(host, 7, 6));
		Assert.Equal(new[] { gm[7, 6] }, SwipeUntilLanding(host, 3, 0, JMF_DIRECTION.UP));
		Settle(host);
		Assert.DoesNotContain(gm.Boards, bd => bd.ColorIndex == 5);
		Assert.Equal("1", GoalCount(host, 0));

		// With no goal cell left, the TwotwoPiece laid on the board flies to a normal piece.
		Assert.Equal("Tg", Cell(host, 7, 1));
		var hit = SwipeUntilLanding(host, 8, 2, JMF_DIRECTION.LEFT);
		Assert.Single(hit);
		Assert.IsType<NormalPiece>(hit[0].PD);
		Settle(host);
		Assert.DoesNotContain(gm.Boards, bd => bd.PD is TwotwoPiece);
		Assert.Equal("1", GoalCount(host, 0));
		Assert.Equal(17, gm.RemainMoves);
	}

	[Fact]
	public void TheSpecialOfferGaugeFillsWithRedsAndWhenFullTurnsItsCellIntoAVerticalPiece()
	{
		var host = Open(10);
		Do(host, "button Skip");
		var offer = host.Play.Overlay.specialOfferProgress;
		Assert.True(offer.gameObject.activeInHierarchy);
		Assert.Equal("block_red", offer.collectingTargetImg.spriteName);
		Assert.Equal("obj_progress_inner_Yellow", offer.progress.spriteName);
		Assert.Equal("0/6", offer.progressText.text);
		Assert.Equal(0f, offer.progress.dimensions.x);

		// Three reds: their bubbles fly to the gauge, which is then half full (180 wide when full).
		Do(host, "swipe 3 4 right");
		Settle(host);
		Run(1);
		Assert.Equal("3/6", offer.progressText.text);
		Assert.Equal(90f, offer.progress.dimensions.x, 3);
		Assert.Equal("b", Cell(host, 4, 7));

		// Three more fill it; the bubble turns the receive cell (4, 7), a blue, into a red VerticalPiece and the gauge starts again.
		Do(host, "swipe 6 1 down");
		Run(0.5f);
		Assert.Equal("6/6", offer.progressText.text);
		Assert.Equal(180f, offer.progress.dimensions.x, 3);
		Run(2);
		Settle(host);
		Assert.Equal("Vr", Cell(host, 4, 7));
		Assert.Equal("0/6", offer.progressText.text);
		Assert.Equal(0f, offer.progress.dimensions.x);
		Assert.False(SpecialOfferPump.processing);
	}

	[Fact]
	public void EachBubbleOfAFullGaugeTurnsACellOfItsOwnWhenNoneOfItsColourIsLeft()
	{
		var host = Open(10);
		Do(host, "button Skip");
		var gm = host.Play.GM;
		// Four bubbles, no receive cells, and only four normal pieces, all blue, on a board of penguins.
		gm.CurrentLevel.specialOfferBlockCreateCnt = 4;
		SpecialOfferManager.fixedTagetPositions.Clear();
		var cells = new[] { new Point(0, 0), new Point(4, 4), new Point(8, 8), new Point(2, 6) };
		foreach (Board bd in gm.Boards)
			bd.ResetPiece(cells.Contains(bd.PT) ? gm.GetPieceType<NormalPiece>() : gm.GetPieceType<PenguinPiece>(), 3);
		host.Play.Overlay.specialOfferProgress.currentCollectingBlockNumberForSpecialOffer = 5;
		SpecialOfferPump.Collect(new Point(0, 1), SpecialOfferManager.collectingColor);
		Run(3);
		Assert.Equal(4, gm.Boards.Count(bd => bd.PD is VerticalPiece && bd.ColorIndex == SpecialOfferManager.collectingColor));
	}

	[Fact]
	public void YellowPiecesAndXBreakersUsedInPlayCountTowardTheDailyQuests()
	{
		var host = Open(13);
		var record = DataContainer<Data.Root>.Data.gameData.record;
		for (int i = 0; i < 10 && record.Quest_YellowPieceCount == 0; i++)
			SwipeAMatch(host);
		// Level 13's second goal slot counts its five yellow pieces down.
		Assert.InRange(record.Quest_YellowPieceCount, 1, 5);
		Assert.Equal((5 - record.Quest_YellowPieceCount).ToString(), GoalCount(host, 1));
		Assert.Equal(record.Quest_YellowPieceCount + "/40", new Yellow40pieces().GetProgress());

		host = Open(16);
		record = DataContainer<Data.Root>.Data.gameData.record;
		Do(host, "swipe 4 2 up");
		Run(2);
		Assert.Equal(0, record.Quest_UseXBreakerCount);
		Do(host, "swipe 7 3 left");
		Run(3);
		Assert.Equal(1, record.Quest_UseXBreakerCount);
	}
}
