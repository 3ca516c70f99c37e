using System.Collections.Generic;
using PriveLio;
using TMPro;
using UnityEngine;
using Xunit;

public class SceneTests
{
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
		public GameObject part;
		public void OnEnterPopup(object param) { calls.Add("enter " + param); }
		public void OnLeavePopup() { calls.Add("leave"); }
	}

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
		Scene.SendMessage<TestPopup>("Hello", "nobody");
		Scene.CloseOverlay("TestOverlay");
		Scene.CloseOverlay("TestOverlay");

		Assert.Equal(new[] { "enter 7", "hello you", "leave" }, overlay.calls);
		Assert.False(overlay.gameObject.activeSelf);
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
		Scene.QueuePopup("SecondPopup", "b", p => log.Add("second closed"));
		Assert.Same(first.gameObject, Scene.CurrentPopup());
		Assert.Empty(second.calls);

		Scene.ClosePopup("FirstPopup");
		Assert.Equal(new[] { "enter a", "leave" }, first.calls);
		Assert.Equal(new[] { "first closed" }, log);
		Assert.Same(second.gameObject, Scene.CurrentPopup());
		Assert.Equal(new[] { "enter b" }, second.calls);

		Scene.ClosePopup("SecondPopup");
		Assert.Equal(new[] { "first closed", "second closed" }, log);
		Assert.Null(Scene.CurrentPopup());

		Scene.QueuePopup("FirstPopup");
		Assert.Same(first.gameObject, Scene.CurrentPopup());
	}

	[Fact]
	public void UndefinedPopupOpensBlankAndItsCallbackRunsOnClose()
	{
		Engine.Reset();
		bool closed = false;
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

	[Fact]
	public void InspectPublicFieldReportsTheObjectFieldsThatNothingSet()
	{
		Engine.Reset();
		var popup = new GameObject("p").AddComponent<TestPopup>();
		Director.InspectPublicField(popup);
		Assert.Contains(Engine.Log, line => line.Contains("TestPopup.part is not set"));
	}

	[Fact]
	public void WalletCountsSpendsSavesAndReportsChanges()
	{
		Engine.Reset();
		var changes = new List<string>();
		System.Action<InventoryItem, int> onChange = (item, change) => changes.Add(item.itemId + " " + item.count + " " + change);
		Wallet.itemChangedCallback += onChange;
		Wallet.Gain("hammer", 2, "test");
		Wallet.Use("hammer", 1);
		Wallet.Use("hammer", 5);
		Wallet.itemChangedCallback -= onChange;

		Assert.Equal(1, Wallet.GetItemCount("hammer"));
		Assert.Equal(1, Wallet.Get("hammer").count);
		Assert.Equal(new[] { "hammer 2 2", "hammer 1 -1" }, changes);

		string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".json");
		PlayerPrefs.FilePath = file;
		Wallet.Gain("coin", 30, "test");
		Wallet.Save();
		Engine.Reset();
		Assert.Equal(0, Wallet.GetItemCount("coin"));
		PlayerPrefs.FilePath = file;
		Assert.Equal(30, Wallet.GetItemCount("coin"));
		System.IO.File.Delete(file);
	}

	[Fact]
	public void NumberCountsToItsNewValueOverTheFrames()
	{
		Engine.Reset();
		var text = new GameObject("count").AddComponent<TextMeshPro>();
		text.text = "10";
		bool done = false;
		text.IncreaseNumberWithAnimation(20, 0.5f, () => done = true);
		Engine.Run(0.25f);
		int halfway = int.Parse(text.text);
		Assert.InRange(halfway, 12, 18);
		Assert.False(done);
		Engine.Run(0.3f);
		Assert.Equal("20", text.text);
		Assert.True(done);
	}
}
