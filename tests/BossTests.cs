using UnityEngine;
using Xunit;
using static Play;

/// <summary>The boss goal on a boss level: its health, one hit a turn, and the items that reach it.</summary>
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

		// A row of three right below the boss hits three of its cells, but the boss takes one hit a turn.
		Do(host, "swipe 5 5 right");
		Run(2);
		Assert.Equal(3, gm.BossHealth);
		Assert.Equal("3", progress.healthText.text);
		Assert.Equal(progress.fullWidth * 3 / 4, progress.bar.dimensions.x, 3);
		Assert.Equal(JMF_GAMESTATE.PLAY, gm.State);
	}

	[Fact]
	public void TheHammerAndTheMysticPowderHitTheBossOnceAUseAndItsLastHealthClearsTheLevel()
	{
		var host = Open(12);
		CloseLesson(host);
		Run(1);
		var gm = host.Play.GM;
		PriveLio.Wallet.Gain("hammer", 1, "test");
		PriveLio.Wallet.Gain("mystic_powder", 2, "test");
		// The hammer on a cell of the boss, where no piece stands.
		Do(host, "button item_hammer");
		Do(host, "tap 4 7");
		Run(3);
		Assert.Equal(3, gm.BossHealth);
		Assert.Equal(0, PriveLio.Wallet.GetItemCount("hammer"));
		// The powder's nine cells are all the boss's: one hit.
		Do(host, "button item_mystic_powder");
		Do(host, "tap 4 7");
		Run(3);
		Assert.Equal(2, gm.BossHealth);
		// At the boss's edge the powder hits pieces too; the board settles and the level is checked.
		gm.BossHealth = 1;
		Do(host, "button item_mystic_powder");
		Do(host, "tap 6 7");
		Run(3);
		Assert.Equal(0, gm.BossHealth);
		Assert.Equal(JMF_GAMESTATE.CLEAR, gm.State);
	}
}
