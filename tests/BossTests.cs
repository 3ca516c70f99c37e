using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The goals that the overlay shows: the boss goal on a boss level, and at most four slots.</summary>
public class BossTests
{
	[Fact]
	public void ABossLevelShowsTheBossGoalWhoseHealthHitsLowerUntilItClears()
	{
		var host = Open(12);
		CloseLesson(host);
		Run(1);
		var o = host.Play.Overlay;
		var gm = host.Play.GM;
		var progress = o.bossMission.transform.Find("Progress").GetComponent<BossProgress>();
		Assert.True(o.bossMission.gameObject.activeSelf);
		Assert.False(o.mission.gameObject.activeSelf);
		Assert.False(o.levelNumber.gameObject.activeSelf);
		Assert.Equal("icon_goal_boss1", o.bossMission.multiTargets[0].transform.Find("Icon").GetComponent<tk2dSprite>().spriteName);
		Assert.Equal(4, gm.BossHealth);
		Assert.Equal("4", progress.healthText.text);
		Assert.Equal(progress.fullWidth, progress.bar.dimensions.x);

		// A row of three right below the boss hits three of its cells.
		Do(host, "swipe 5 5 right");
		Run(2);
		Assert.Equal(1, gm.BossHealth);
		Assert.Equal("1", progress.healthText.text);
		Assert.Equal(progress.fullWidth / 4, progress.bar.dimensions.x, 3);
		Assert.Equal(JMF_GAMESTATE.PLAY, gm.State);

		// A column of three beside it takes its last health: the level is cleared.
		Do(host, "swipe 1 7 right");
		Run(3);
		Assert.Equal(0, gm.BossHealth);
		Assert.Equal("0", progress.healthText.text);
		Assert.Equal(JMF_GAMESTATE.CLEAR, gm.State);
	}

	[Fact]
	public void ALevelWithFiveGoalsShowsOnlyFourSlots()
	{
		var host = Open(13);
		Run(1);
		var targets = host.Play.Overlay.mission.multiTargets.Where(t => t.activeSelf).ToArray();
		Assert.Equal(4, targets.Length);
		Assert.Equal(new[] { "block_red", "block_yellow", "block_green", "block_blue" },
			targets.Select(t => t.transform.Find("Icon").GetComponent<tk2dSprite>().spriteName));
		Assert.Contains("goals: block_red 5, block_yellow 5, block_green 5, block_blue 5\n", host.Screen().Replace("\r", ""));
	}
}
