using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The tutorial's lessons, run through the start: level 1's swap lesson, the swaps that the other lessons show, the curtain, and level 10's hammer lesson.</summary>
public class TutorialTests
{
	static bool LessonOpen(Host host)
	{
		return host.Play.Tutorial.gameObject.activeSelf;
	}

	[Fact]
	public void LevelOnesLessonShowsTheSwapWaitsForItAndClosesWhenTheBoardSettles()
	{
		var host = Open(1);
		string screen = host.Screen();
		Assert.Contains("tutorial tutorial_1_1", screen);
		Assert.Contains("message: \"Swap pieces to create matches with 3 or more the same color!\"", screen);
		Assert.Contains("cells: (2,4) (2,5) (3,5) (4,5)", screen);
		Assert.Contains("movable: (2,4) (2,5)", screen);
		// The hand starts on (2,4) and slides up toward (2,5), again and again.
		var hand = host.Play.Tutorial.hand.transform;
		var gm = host.Play.GM;
		var ys = Enumerable.Range(0, 30).Select(i => { Run(0.05f); return hand.position.y; }).ToList();
		Assert.Equal(gm[2, 4].Position.x, hand.position.x, 2);
		Assert.InRange(ys.Min(), gm[2, 4].Position.y - 0.01f, gm[2, 4].Position.y + 0.2f);
		Assert.InRange(ys.Max(), gm[2, 5].Position.y - 0.2f, gm[2, 5].Position.y + 0.01f);

		// A swap through the holes that makes no match is no move: the lesson waits on.
		Do(host, "swipe 2 5 right");
		Run(1);
		Assert.True(LessonOpen(host));
		Assert.Equal(20, gm.RemainMoves);

		Do(host, "swipe 2 4 up");
		Assert.Equal(19, gm.RemainMoves);
		Assert.DoesNotContain("message:", host.Screen());
		Assert.True(LessonOpen(host));
		Run(2);
		Assert.True(gm.IsAllBoardStable);
		Assert.False(LessonOpen(host));
		Assert.Equal("9", GoalCount(host));
	}

	[Theory]
	[InlineData(2, "Hy", 2, 4, "1 6 right", "2 6 up", "4 3 up")]
	[InlineData(3, "Vb", 4, 4, "4 4 up")]
	[InlineData(4, "Xy", 4, 3, "4 2 up", "4 3 up")]
	[InlineData(5, "By", 3, 3, "4 5 left", "3 3 up", "5 5 down")]
	[InlineData(7, "Tg", 4, 4, "4 5 up", "3 4 right", "3 6 right")]
	[InlineData(8, "Sg", 4, 4, "4 4 up", "4 4 down")]
	[InlineData(23, "Tg", 7, 7, "6 8 right")]
	[InlineData(25, "Ty", 7, 6, "7 6 right")]
	[InlineData(12, null, 0, 0, "2 2 up")]
	[InlineData(17, null, 0, 0, "4 3 up", "4 0 up")]
	[InlineData(18, null, 0, 0, "4 2 up")]
	[InlineData(24, null, 0, 0, "6 8 down")]
	public void EachLessonsShownSwapsMakeWhatItTeachesAndTheLessonCloses(int level, string made, int x, int y, params string[] swaps)
	{
		var host = Open(level);
		var gm = host.Play.GM;
		Assert.True(LessonOpen(host));
		foreach (string swap in swaps)
		{
			int moves = gm.RemainMoves;
			Assert.DoesNotContain("covered", Do(host, "swipe " + swap));
			Assert.Equal(moves - 1, gm.RemainMoves);
			Run(2);
			// The first swap makes the lesson's piece: the line, X, pilot fish, rainbow ...
			if (made != null && swap == swaps[0])
				Assert.Equal(made, Cell(host, x, y));
		}
		Run(2);
		Assert.False(LessonOpen(host));
	}

	[Fact]
	public void TheLessonsCurtainRefusesTouchesOutsideItsHoles()
	{
		var host = Open(1);
		var gm = host.Play.GM;
		string board = string.Join("/", Enumerable.Range(0, 9).Select(y => Row(host, y)));
		// A matching swap under the curtain, a swap from a hole onto a covered cell, a tap and a button.
		Assert.StartsWith("covered by the lesson", Do(host, "swipe 3 4 right"));
		Assert.StartsWith("covered by the lesson", Do(host, "swipe 2 4 left"));
		Assert.StartsWith("covered by the lesson", Do(host, "tap 4 4"));
		Assert.StartsWith("covered by the lesson", Do(host, "button pause"));
		Run(1);
		Assert.Equal(board, string.Join("/", Enumerable.Range(0, 9).Select(y => Row(host, y))));
		Assert.Equal(20, gm.RemainMoves);
		Assert.Equal(JMF_GAMESTATE.PLAY, gm.State);
		Assert.True(LessonOpen(host));

		// Level 10's hole is over the hammer: the cells are covered, the lesson's own Skip is not.
		Do(host, "level 10");
		Assert.StartsWith("covered by the lesson", Do(host, "tap 2 2"));
		Do(host, "button Skip");
		Assert.False(LessonOpen(host));
		Assert.DoesNotContain("covered", Do(host, "swipe 3 4 right"));
		Assert.Equal(19, host.Play.GM.RemainMoves);
	}

	[Fact]
	public void GetAvailableGivesTheFirstLessonOfALevelAndStepAndNoneElsewhere()
	{
		new Host();
		Assert.Equal("tutorial_1_1", TutorialOverlayHandler.GetAvailable(1, 0));
		Assert.Equal("tutorial_3_1", TutorialOverlayHandler.GetAvailable(7, 0));
		Assert.Equal("tutorial_4_C", TutorialOverlayHandler.GetAvailable(10, 0));
		Assert.Null(TutorialOverlayHandler.GetAvailable(1, 1));
		Assert.Null(TutorialOverlayHandler.GetAvailable(6, 0));
		// Level 6 has no lesson: its overlay stays shut.
		var host = Open(6);
		Assert.False(LessonOpen(host));
		Assert.DoesNotContain("tutorial", host.Screen());
	}

	[Fact]
	public void AOnceOnlyLessonIsNotOfferedAfterItHasBeenShown()
	{
		var host = Open(10);
		Assert.True(LessonOpen(host));
		Assert.Null(TutorialOverlayHandler.GetAvailable(10, 0));
		Do(host, "button Skip");
		Do(host, "level 10");
		Assert.False(LessonOpen(host));
		// Level 1's lesson is not once-only: it comes back.
		Do(host, "level 1");
		Do(host, "level 1");
		Assert.True(LessonOpen(host));
		Assert.Equal("tutorial_1_1", TutorialOverlayHandler.GetAvailable(1, 0));
	}

	[Fact]
	public void SkipClosesTheLessonAtOnce()
	{
		var host = Open(10);
		Assert.Contains("buttons: Skip", host.Screen());
		string screen = Do(host, "button Skip");
		Assert.False(LessonOpen(host));
		Assert.DoesNotContain("tutorial", screen);
		Assert.Contains("sound: button_click", screen);
		// Level 1's lesson has no Skip button.
		Do(host, "level 1");
		Assert.StartsWith("no button Skip", Do(host, "button Skip"));
		Assert.True(LessonOpen(host));
	}

	[Fact]
	public void TheHammerLessonGivesHammersUnlocksThemAndPointsAtTheirButton()
	{
		var host = Open(10);
		var record = DataContainer<Data.Root>.Data.gameData.record;
		Assert.Equal(2, Wallet.GetItemCount("hammer"));
		Assert.True(record.HammerUnlocked);
		string screen = host.Screen();
		Assert.Contains("items: hammer 2,", screen);
		Assert.Contains("message: \"You got 2 Hammers! / Tap the Hammer to select it.\"", screen);
		Assert.Contains("hole over: item_hammer", screen);
		var button = host.Play.Overlay.itemButtons[0].transform.position;
		var hand = host.Play.Tutorial.hand.transform.position;
		Assert.InRange(hand.x - button.x, -0.5f, 0.5f);
		Assert.InRange(hand.y - button.y, -0.5f, 0.5f);

		// A tap on the hammer through the hole selects it; the lesson then points at a cell to smash.
		Do(host, "button item_hammer");
		Assert.Equal("Hammer", host.Play.Overlay.itemText.text);
		Run(1);
		Assert.Contains("cells: (2,2)", host.Screen());
		var piece = host.Play.GM[2, 2].Piece;
		Do(host, "tap 2 2");
		Run(2);
		Assert.DoesNotContain(host.Play.GM.Boards, bd => bd.Piece == piece);
		Assert.Equal(1, Wallet.GetItemCount("hammer"));
		Assert.False(LessonOpen(host));
	}
}
