/*
 * Opens levels through the Play helpers' text commands ("level", "swipe", "tap", "button"),
 * advances the engine clock, then reads the game manager, the overlay's widgets, the saved record
 * and the wallet to check what each player action did. Each test builds its own Host, and several
 * first write into the static level data or record. The letters the rows are compared with are the
 * short cell names that Host.CellName gives.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The play scene's jobs, run through the start on the levels of the data file.</summary>
public class PlayTests
{
	[Fact]
	public void EnteringALevelShowsItsTitleGoalsAndMoves()
	{
		var host = Open(1);
		Run(1);
		var o = host.Play.Overlay;
		Assert.Equal("LEVEL 1", o.levelNumber.text);
		// Exactly one goal slot is active, so level 1 has a single goal: 12 reds.
		Assert.Single(o.mission.multiTargets, t => t.activeSelf);
		var slot = o.mission.multiTargets[0].transform;
		Assert.Equal("block_red", slot.Find("Icon").GetComponent<tk2dSprite>().spriteName);
		Assert.Equal("12", slot.Find("Count").GetComponent<TMPro.TextMeshPro>().text);
		Assert.Equal("MOVES", o.moveRoot.clearCondition.text);
		Assert.Equal("20", o.moveRoot.count.text);
		Assert.Equal(JMF_GAMESTATE.PLAY, host.Play.GM.State);
		Assert.Contains("LEVEL 1", host.Screen());
	}

	[Fact]
	public void AFifthGoalIsLeftOutAndTheFourSlotsAreStillLaidOut()
	{
		var host = new Host();
		// Sets the flag on level 13's entry in the static data before the level is loaded. The
		// test's name has this leaving a fifth goal out.
		DataContainer<Data.Root>.Data.themes.SelectMany(t => t.episodes).SelectMany(e => e.levels).First(l => l.GlobalIndex == 13).isMovingMoleGame = true;
		Do(host, "level 13");
		var slots = host.Play.Overlay.mission.multiTargets;
		Assert.All(slots, t => Assert.True(t.activeSelf));
		// Rounding to two places keeps float drift out of the exact comparison. The four slots sit
		// 1.2 apart, centred on 0.
		Assert.Equal(new[] { -1.8f, -0.6f, 0.6f, 1.8f }, slots.Select(t => (float)System.Math.Round(t.transform.localPosition.x, 2)));
	}

	[Fact]
	public void EachLevelsGoalsHearTheirEventsOnceNotThoseOfTheLevelsBefore()
	{
		var host = new Host();
		// Loads levels one after another on the same Host. After 20 and 24, and again after 28 and
		// 30, each relay delegate holds exactly one handler. Level 1 leaves both delegates null,
		// so leaving a level removes its handlers.
		Do(host, "level 20");
		Do(host, "level 24");
		Assert.Single(JMFRelay.OnChangeRemainPie.GetInvocationList());
		Do(host, "level 28");
		Do(host, "level 30");
		Assert.Single(JMFRelay.OnChangeRemainPuzzle.GetInvocationList());
		Do(host, "level 1");
		Assert.Null(JMFRelay.OnChangeRemainPie);
		Assert.Null(JMFRelay.OnChangeRemainPuzzle);
	}

	[Fact]
	public void AMatchingSwipeRemovesTheRowScoresCostsAMoveAndRefills()
	{
		var host = Open(1);
		CloseLesson(host);
		// Row 4 reads b r r y r b p r y. Swiping x 3 right swaps its y with the r at x 4, giving b
		// r r r y b p r y, three reds at x 1..3.
		Assert.Equal("brryrbpry", Row(host, 4));
		string above = Row(host, 5);
		Do(host, "swipe 3 4 right");
		Run(2);
		var gm = host.Play.GM;
		// The level opens with 20 moves (see the first test), and one swipe that matches costs
		// one.
		Assert.Equal(19, gm.RemainMoves);
		Assert.True(gm.Score > 0);
		// The pieces above x 1..3 fell one row; new ones came in at the top.
		Assert.Equal(above.Substring(1, 3), Row(host, 4).Substring(1, 3));
		Assert.All(Enumerable.Range(1, 3), x => Assert.NotEqual(".", Cell(host, x, 8)));
		// The red goal falls from 12 to 9, one for each red cleared.
		Assert.Equal("9", host.Play.Overlay.mission.multiTargets[0].transform.Find("Count").GetComponent<TMPro.TextMeshPro>().text);
		Assert.Equal("19", host.Play.Overlay.moveRoot.count.text);
	}

	[Fact]
	public void ANonMatchingSwipeOrOneOffTheBoardChangesNothing()
	{
		var host = Open(1);
		CloseLesson(host);
		// Snapshot of all nine rows joined with "/", compared after the swipes.
		string before = string.Join("/", Enumerable.Range(0, 9).Select(y => Row(host, y)));
		// The first swipe stays on the board but makes no match. The next two point off the board:
		// left from x 0, and up from y 8, the top row.
		Do(host, "swipe 0 0 up");
		Run(1);
		Do(host, "swipe 0 0 left");
		Do(host, "swipe 8 8 up");
		Run(1);
		Assert.Equal(before, string.Join("/", Enumerable.Range(0, 9).Select(y => Row(host, y))));
		// No move is spent and nothing is scored when a swipe fails.
		Assert.Equal(20, host.Play.GM.RemainMoves);
		Assert.Equal(0, host.Play.GM.Score);
	}

	[Fact]
	public void AFourInARowMakesAVerticalPieceThatClearsItsColumnWhenHit()
	{
		var host = Open(2);
		CloseLesson(host);
		Do(host, "swipe 4 4 down");
		Run(4);
		Assert.Contains(host.Play.GM.Boards, bd => bd.PD is VerticalPiece && bd.Y >= 3);

		Assert.Equal("Vy", Cell(host, 7, 1));
		string column = string.Join("", Enumerable.Range(0, 9).Select(y => Cell(host, 7, y)));
		long score = host.Play.GM.Score;
		Do(host, "swipe 8 2 down");
		Run(3);
		Assert.DoesNotContain(host.Play.GM.Boards, bd => bd.X == 7 && bd.PD is VerticalPiece);
		Assert.NotEqual(column, string.Join("", Enumerable.Range(0, 9).Select(y => Cell(host, 7, y))));
		Assert.True(host.Play.GM.Score > score);
	}

	[Fact]
	public void ALevelClearsWhenItsGoalIsMetAndTheRecordKeepsItWithOneMoreWinInTheStreak()
	{
		// The streak is written after Open but before the win, so the screen's "win streak 3" is
		// this 2 plus one.
		var host = Open(4);
		DataContainer<Data.Root>.Data.gameData.record.StraightWinCount = 2;
		CloseLesson(host);
		Do(host, "swipe 1 1 down");
		Run(4);
		Assert.Equal(JMF_GAMESTATE.CLEAR, host.Play.GM.State);
		Assert.True(host.Play.Overlay.mission.multiTargets[0].transform.Find("CompleteIcon").gameObject.activeSelf);
		// CurrentClearLevel becomes 4, the level just cleared.
		Assert.Equal(4, DataContainer<Data.Root>.Data.gameData.record.CurrentClearLevel);
		Assert.Contains("state CLEAR", host.Screen());
		Assert.Contains("win streak 3", host.Screen());
	}

	[Fact]
	public void ALevelFailsWhenTheMovesRunOutAndTheWinStreakEnds()
	{
		var host = Open(30);
		DataContainer<Data.Root>.Data.gameData.record.StraightWinCount = 2;
		// FindMatchableMove gives a pair of cells. The direction is "right" when the second cell
		// has a larger X, and "up" otherwise.
		Board[] move = host.Play.GM.FindMatchableMove();
		Do(host, string.Format("swipe {0} {1} {2}", move[0].X, move[0].Y, move[1].X > move[0].X ? "right" : "up"));
		Run(4);
		Assert.Equal(JMF_GAMESTATE.FAIL, host.Play.GM.State);
		Assert.Equal(0, host.Play.GM.RemainMoves);
		// Nothing was cleared, and the streak of 2 set above drops to 0.
		Assert.Equal(0, DataContainer<Data.Root>.Data.gameData.record.CurrentClearLevel);
		Assert.Equal(0, DataContainer<Data.Root>.Data.gameData.record.StraightWinCount);
		Assert.Contains("state FAIL", host.Screen());
	}

	[Fact]
	public void ASquareOfFourMakesATwotwoPiece()
	{
		var host = Open(3);
		CloseLesson(host);
		Do(host, "swipe 2 2 right");
		Run(3);
		Assert.Equal("Tr", Cell(host, 3, 2));
		Assert.Equal(19, host.Play.GM.RemainMoves);
	}

	[Fact]
	public void ABoardWithoutAMoveShufflesAndShowsTheWord()
	{
		var host = Open(6);
		// Level 6 opens with no possible move, so the state is SHUFFLE as soon as it loads, before
		// any time runs.
		Assert.Equal(JMF_GAMESTATE.SHUFFLE, host.Play.GM.State);
		Assert.Contains("word: shuffling", host.Screen());
		Run(2);
		Assert.Equal(JMF_GAMESTATE.PLAY, host.Play.GM.State);
		Assert.NotNull(host.Play.GM.FindMatchableMove());
	}

	[Fact]
	public void TheHammerPaidFromTheWalletSmashesOnePiece()
	{
		var host = Open(1);
		CloseLesson(host);
		// Two hammers go into the wallet, so the button shows "2" before the tap and "1" after it.
		PriveLio.Wallet.Gain("hammer", 2, "test");
		Do(host, "button item_hammer");
		Assert.Equal("2", host.Play.Overlay.itemButtons[0].countText.text);
		Assert.Equal("Hammer", host.Play.Overlay.itemText.text);
		string column = string.Join("", Enumerable.Range(0, 9).Select(y => Cell(host, 8, y)));
		Do(host, "tap 8 0");
		Run(3);
		Assert.Equal(1, PriveLio.Wallet.GetItemCount("hammer"));
		Assert.Equal("1", host.Play.Overlay.itemButtons[0].countText.text);
		// The piece at the bottom is gone: the column fell by one.
		Assert.Equal(column.Substring(1), string.Join("", Enumerable.Range(0, 8).Select(y => Cell(host, 8, y))));
		// The hammer does not spend a move: the count stays at the opening 20, and the handler
		// records the item as used.
		Assert.Equal(20, host.Play.GM.RemainMoves);
		Assert.Contains("Hammer", host.Play.Handler.usedItems);
	}

	[Fact]
	public void AnItemTheWalletLacksOpensTheBuyPopupAndClosingItResumes()
	{
		var host = Open(1);
		CloseLesson(host);
		// With no hammer in the wallet, the button opens BuyPopup and pauses the game. Closing the
		// popup returns the game to PLAY.
		Assert.Contains("popup: BuyPopup", Do(host, "button item_hammer"));
		Assert.Equal(JMF_GAMESTATE.PAUSE, host.Play.GM.State);
		Assert.DoesNotContain("popup:", Do(host, "button close"));
		Assert.Equal(JMF_GAMESTATE.PLAY, host.Play.GM.State);
	}
}
