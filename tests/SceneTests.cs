/*
 * Exercises the Scene registry. Views are registered by name as inactive GameObjects and opened as
 * overlays or popups with a parameter, which are told when they are entered and left. The tests
 * also cover messages sent by component type, popups queued behind the one on screen, scene
 * changes with their camera, and the lock message. Each test calls Engine.Reset before registering
 * anything.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SceneTests
{
	/// <summary>
	/// Logs each callback as a line in calls, so tests can compare the exact order. Hello is
	/// private and is reached only by name through Scene.SendMessage.
	/// </summary>
	public class TestOverlay : MonoBehaviour, IUIOverlay
	{
		public readonly List<string> calls = new List<string>();
		public void OnEnterUIOveray(object param) { calls.Add("enter " + param); }
		public void OnLeaveUIOveray() { calls.Add("leave"); }
		void Hello(string who) { calls.Add("hello " + who); }
	}

	public class TestPopup : MonoBehaviour, IPopupWnd
	{
		public readonly List<string> calls = new List<string>();
		public void OnEnterPopup(object param) { calls.Add("enter " + param); }
		public void OnLeavePopup() { calls.Add("leave"); }
	}

	/// <summary>
	/// The object is made inactive before T is added and registered, so the view stays hidden until
	/// Scene shows it.
	/// </summary>
	static T View<T>(string name) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		var handler = go.AddComponent<T>();
		Scene.Register(name, go);
		return handler;
	}

	[Fact]
	public void OverlayOpensWithItsParameterTakesMessagesAndLeavesOnClose()
	{
		Engine.Reset();
		var overlay = View<TestOverlay>("TestOverlay");
		Assert.False(overlay.gameObject.activeSelf);

		Scene.ShowOverlay("TestOverlay", 7);
		Assert.True(overlay.gameObject.activeSelf);
		Scene.SendMessage<TestOverlay>("Hello", "you");
		// No TestPopup view is open, so this message reaches nothing.
		Scene.SendMessage<TestPopup>("Hello", "nobody");
		Scene.CloseOverlay("TestOverlay");
		// Closing an overlay a second time adds no second "leave".
		Scene.CloseOverlay("TestOverlay");

		Assert.Equal(new[] { "enter 7", "hello you", "leave" }, overlay.calls);
		Assert.False(overlay.gameObject.activeSelf);
		// Once the overlay is closed, messages to it are not delivered, so the count stays at 3.
		Scene.SendMessage<TestOverlay>("Hello", "closed");
		Assert.Equal(3, overlay.calls.Count);
	}

	[Fact]
	public void PopupCallsBackOnCloseAndQueuedPopupWaitsForIt()
	{
		Engine.Reset();
		var first = View<TestPopup>("FirstPopup");
		var second = View<TestPopup>("SecondPopup");
		var log = new List<string>();

		Scene.ShowPopup("FirstPopup", "a", p => log.Add("first closed"));
		// A popup queued while another is on screen waits: it is not entered until the first
		// closes.
		Scene.QueuePopup("SecondPopup", "b", p => log.Add("second closed"));
		Assert.Same(first.gameObject, Scene.CurrentPopup());
		Assert.Empty(second.calls);

		// Closing the first popup runs its leave, then its callback, then opens the queued one
		// with "b".
		Scene.ClosePopup("FirstPopup");
		Assert.Equal(new[] { "enter a", "leave" }, first.calls);
		Assert.Equal(new[] { "first closed" }, log);
		Assert.Same(second.gameObject, Scene.CurrentPopup());
		Assert.Equal(new[] { "enter b" }, second.calls);

		Scene.ClosePopup("SecondPopup");
		Assert.Equal(new[] { "first closed", "second closed" }, log);
		Assert.Null(Scene.CurrentPopup());

		// With no popup open, queueing shows the popup at once.
		Scene.QueuePopup("FirstPopup");
		Assert.Same(first.gameObject, Scene.CurrentPopup());
	}

	[Fact]
	public void UndefinedPopupOpensBlankAndItsCallbackRunsOnClose()
	{
		Engine.Reset();
		bool closed = false;
		// BuyPopup is never registered, yet Scene still opens an active object of that name and
		// runs the callback when it closes.
		Scene.ShowPopup("BuyPopup", 3, p => closed = true);
		Assert.Equal("BuyPopup", Scene.CurrentPopup().name);
		Assert.True(Scene.CurrentPopup().activeInHierarchy);

		Scene.ClosePopup("BuyPopup");
		Assert.True(closed);
		Assert.Null(Scene.CurrentPopup());
	}

	[Fact]
	public void SceneChangeClosesWhatIsOpenAndGivesTheSceneAndItsCamera()
	{
		Engine.Reset();
		var overlay = View<TestOverlay>("TestOverlay");
		var play = new GameObject("PlayScene").AddComponent<PlaySceneHandler>();
		var cam = new GameObject("Camera").AddComponent<Camera>();
		// The camera is a child of the scene's object, which is how SceneCamera and
		// FindCameraForObject find it.
		cam.transform.SetParent(play.transform, false);

		Scene.ChangeScene(play);
		Scene.ShowOverlay("TestOverlay", null);
		Scene.SendMessage<PlaySceneHandler>("MarkOnUseItem", "Hammer");
		Assert.Same(play, Scene.CurrentScene());
		Assert.Same(cam, Scene.SceneCamera);
		Assert.Same(cam, Scene.FindCameraForObject(play.gameObject));
		Assert.Equal(new[] { "Hammer" }, play.usedItems);

		var world = new GameObject("WorldScene").AddComponent<PlaySceneHandler>();
		Scene.ChangeScene(world);
		// The null parameter turns into "enter " with nothing after it. Changing scene leaves the
		// open overlay and deactivates the old scene.
		Assert.Equal(new[] { "enter ", "leave" }, overlay.calls);
		Assert.False(play.gameObject.activeSelf);
		Assert.Same(world, Scene.CurrentScene());
	}

	[Fact]
	public void LockHoldsItsMessageUntilUnlock()
	{
		Engine.Reset();
		Scene.Lock("Loading...");
		Assert.True(Scene.IsLocked);
		Assert.Equal("Loading...", Scene.LockMessage);
		Scene.Unlock();
		Assert.False(Scene.IsLocked);
	}
}
