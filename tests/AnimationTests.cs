/*
 * Checks the looping animations by building a Host, advancing the engine with Engine.Run and then
 * reading rotations, colours and enabled flags. Each test starts a new Host, and each assertion
 * reads the state after all the runs before it, so the times add up: 0.5 s then 0.25 s reads the
 * state at 0.75 s.
 */
using UnityEngine;
using Xunit;

public class AnimationTests
{
	[Fact]
	public void KunaiTurnsByItsSpeedsPerSecond()
	{
		var host = new Host();
		Engine.Run(1);
		// One second turns the kunai 90 degrees about z only; x stays at 0.
		Assert.Equal(90, host.Kunai.transform.localRotation.eulerAngles.z, 1);
		Assert.Equal(0, host.Kunai.transform.localRotation.eulerAngles.x, 1);
		Assert.Contains("kunai: turned 90°", host.Screen());
	}

	[Fact]
	public void PortalIconTurnsHalfATurnASecondAndStopsWhenNotActivated()
	{
		var host = new Host();
		var portal = host.PortalObject.GetComponent<PortalAnimation>();
		Engine.Run(0.5f);
		// Half a turn a second, so 0.5 s gives 90 degrees.
		Assert.Equal(90, portal.icon.localRotation.eulerAngles.z, 1);

		// Reversed, 0.25 s takes back 45 degrees: 90 - 45 = 45.
		portal.isReverse = true;
		Engine.Run(0.25f);
		Assert.Equal(45, portal.icon.localRotation.eulerAngles.z, 1);

		// With isActivate off, the angle holds at 45 however long the engine runs.
		portal.isActivate = false;
		Engine.Run(1);
		Assert.Equal(45, portal.icon.localRotation.eulerAngles.z, 1);
	}

	[Fact]
	public void TreasureShineWaitsFadesInWhileTurningThenFadesOut()
	{
		var host = new Host();
		var shine = host.Chest.GetComponent<TreasureCircleAnimation>();
		// At 3.9 s the shine is still waiting, with the circle inactive and the image off.
		Engine.Run(3.9f);
		Assert.False(shine.circle.gameObject.activeSelf);
		Assert.False(shine.image.enabled);

		// At 5 s the fade-in is half done: alpha near 0.6 and the angle near 45.
		Engine.Run(1.1f);
		Assert.True(shine.circle.gameObject.activeSelf);
		Assert.True(shine.image.enabled);
		Assert.InRange(shine.circle.color.a, 0.55f, 0.65f);
		Assert.InRange(shine.circle.transform.localRotation.eulerAngles.z, 40, 50);

		// At 6.2 s the alpha is 0, the turn has reached 90 and the image is off again.
		Engine.Run(1.2f);
		Assert.Equal(0, shine.circle.color.a, 2);
		Assert.Equal(90, shine.circle.transform.localRotation.eulerAngles.z, 0);
		Assert.False(shine.image.enabled);

		// At 10.5 s the next cycle is fading in; disabling the chest then freezes the angle.
		Engine.Run(4.3f);
		Assert.InRange(shine.circle.color.a, 0.2f, 0.45f);
		host.Chest.SetActive(false);
		float turned = shine.circle.transform.localRotation.eulerAngles.z;
		Engine.Run(6);
		Assert.Equal(turned, shine.circle.transform.localRotation.eulerAngles.z, 1);
		Assert.False(shine.circle.gameObject.activeSelf);
	}

	[Fact]
	public void BackShineRunsTheSameCycleAndStopsWhenDisabled()
	{
		var host = new Host();
		var shine = host.BackShine.GetComponent<BackShiningAnimation>();
		// Same timings as the chest shine; at 10.5 s, disabling freezes the alpha instead.
		Engine.Run(5);
		Assert.InRange(shine.circle.color.a, 0.55f, 0.65f);
		Assert.InRange(shine.circle.transform.localRotation.eulerAngles.z, 40, 50);
		Engine.Run(1.2f);
		Assert.Equal(0, shine.circle.color.a, 2);

		Engine.Run(4.3f);
		host.BackShine.SetActive(false);
		float alpha = shine.circle.color.a;
		Engine.Run(6);
		Assert.Equal(alpha, shine.circle.color.a, 3);
	}
}
