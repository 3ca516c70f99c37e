using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screen framework: the current scene, the overlays over it and the popups over those. Views
/// are registered by name (what the scene would hold); a view's handler is its component that
/// implements IUIOverlay or IPopupWnd. A popup that no view was registered for opens as a blank view.
/// </summary>
public static class Scene
{
	class Popup
	{
		public string name;
		public GameObject view;
		public object param;
		public Action<object> callback;
	}

	// Holds the blank views; when the engine is reset it is gone, and so is the state below.
	static GameObject root;
	static readonly Dictionary<string, GameObject> views = new Dictionary<string, GameObject>();
	static readonly List<string> overlays = new List<string>();
	static readonly List<Popup> popups = new List<Popup>();
	static readonly Queue<Popup> queue = new Queue<Popup>();
	static readonly Dictionary<string, Func<MonoBehaviour>> scenes = new Dictionary<string, Func<MonoBehaviour>>();
	static MonoBehaviour scene;

	/// <summary>The lock's message while the screen is locked, else null.</summary>
	public static string LockMessage { get; private set; }
	public static bool IsLocked { get { return LockMessage != null; } }

	static void Sync()
	{
		if (root)
			return;
		views.Clear();
		overlays.Clear();
		popups.Clear();
		queue.Clear();
		scenes.Clear();
		scene = null;
		LockMessage = null;
		root = new GameObject("Scene");
	}

	/// <summary>Keeps a view under its name, hidden until it is opened.</summary>
	public static void Register(string name, GameObject view)
	{
		Sync();
		view.name = name;
		view.SetActive(false);
		views[name] = view;
	}

	static GameObject View(string name)
	{
		GameObject view;
		if (!views.TryGetValue(name, out view) || !view)
		{
			view = new GameObject(name);
			view.transform.SetParent(root.transform, false);
			view.SetActive(false);
			views[name] = view;
		}
		return view;
	}

	/// <summary>Keeps how the scene of that name is built (what its scene file would hold): the builder returns its handler, the scene inactive.</summary>
	public static void RegisterScene(string name, Func<MonoBehaviour> build)
	{
		Sync();
		scenes[name] = build;
	}

	/// <summary>Loads the scene of that name afresh, as a scene load does: what is open closes, then the scene is built anew and becomes the current one.</summary>
	public static void LoadScene(string name)
	{
		Sync();
		CloseAll();
		ChangeScene(scenes[name]());
	}

	/// <summary>Makes the scene of this handler the current one; the overlays and popups of the old one close.</summary>
	public static void ChangeScene(MonoBehaviour handler)
	{
		Sync();
		CloseAll();
		if (scene && scene != handler)
			scene.gameObject.SetActive(false);
		scene = handler;
		scene.gameObject.SetActive(true);
	}

	/// <summary>Closes the open popups and overlays; the queued popups are dropped.</summary>
	static void CloseAll()
	{
		queue.Clear();
		foreach (var popup in popups.ToArray())
		{
			popups.Remove(popup);
			var popupHandler = popup.view.GetComponent<IPopupWnd>();
			if (popupHandler != null)
				popupHandler.OnLeavePopup();
			popup.view.SetActive(false);
		}
		foreach (var name in overlays.ToArray())
			CloseOverlay(name);
	}

	public static MonoBehaviour CurrentScene()
	{
		Sync();
		return scene;
	}

	/// <summary>The camera of the current scene.</summary>
	public static Camera SceneCamera
	{
		get { return CurrentScene() ? scene.GetComponentInChildren<Camera>() : null; }
	}

	public static void ShowOverlay(string name, object param)
	{
		Sync();
		if (overlays.Contains(name))
			return;
		var view = View(name);
		overlays.Add(name);
		view.SetActive(true);
		var handler = view.GetComponent<IUIOverlay>();
		if (handler != null)
			handler.OnEnterUIOveray(param);
	}

	public static void CloseOverlay(string name)
	{
		Sync();
		if (!overlays.Remove(name))
			return;
		var view = View(name);
		var handler = view.GetComponent<IUIOverlay>();
		if (handler != null)
			handler.OnLeaveUIOveray();
		view.SetActive(false);
	}

	/// <summary>Opens a popup over what is open; the callback runs when it closes.</summary>
	public static void ShowPopup(string name, object param = null, Action<object> callback = null)
	{
		Sync();
		var popup = new Popup { name = name, view = View(name), param = param, callback = callback };
		popups.Add(popup);
		popup.view.SetActive(true);
		var handler = popup.view.GetComponent<IPopupWnd>();
		if (handler != null)
			handler.OnEnterPopup(param);
	}

	/// <summary>Opens a popup when no popup is open: at once, or after the open ones have closed.</summary>
	public static void QueuePopup(string name, object param = null, Action<object> callback = null)
	{
		Sync();
		queue.Enqueue(new Popup { name = name, param = param, callback = callback });
		ShowQueued();
	}

	static void ShowQueued()
	{
		if (popups.Count > 0 || queue.Count == 0)
			return;
		var next = queue.Dequeue();
		ShowPopup(next.name, next.param, next.callback);
	}

	public static void ClosePopup(string name)
	{
		Sync();
		var popup = popups.FindLast(p => p.name == name);
		if (popup == null)
			return;
		popups.Remove(popup);
		var handler = popup.view.GetComponent<IPopupWnd>();
		if (handler != null)
			handler.OnLeavePopup();
		if (!popups.Exists(p => p.view == popup.view))
			popup.view.SetActive(false);
		if (popup.callback != null)
			popup.callback(null);
		ShowQueued();
	}

	/// <summary>The popup on top, or null.</summary>
	public static GameObject CurrentPopup()
	{
		Sync();
		return popups.Count > 0 ? popups[popups.Count - 1].view : null;
	}

	/// <summary>Sends a message to the open handler of type T: the scene's, an overlay's or a popup's.</summary>
	public static void SendMessage<T>(string methodName, object value = null)
	{
		Sync();
		var open = new List<GameObject>();
		if (scene)
			open.Add(scene.gameObject);
		foreach (var name in overlays)
			open.Add(views[name]);
		foreach (var popup in popups)
			open.Add(popup.view);
		foreach (var view in open)
		{
			if (!view)
				continue;
			var handler = view.GetComponent<T>() as Component;
			if (handler != null)
			{
				handler.SendMessage(methodName, value);
				return;
			}
		}
	}

	/// <summary>Locks the screen against touches, showing the message, until Unlock.</summary>
	public static void Lock(string message)
	{
		Lock(true, message);
	}

	public static void Lock(bool showIndicator, string message)
	{
		Sync();
		LockMessage = showIndicator ? message : string.Empty;
	}

	public static void Unlock()
	{
		LockMessage = null;
	}

	/// <summary>The camera that shows the object: the nearest one in the hierarchy around it, or null.</summary>
	public static Camera FindCameraForObject(GameObject go)
	{
		for (var t = go.transform; t != null; t = t.parent)
		{
			var cam = t.GetComponentInChildren<Camera>();
			if (cam != null)
				return cam;
		}
		return null;
	}

	/// <summary>The world bounds of what the object and its active children draw.</summary>
	public static Bounds GetRenderBound(GameObject go)
	{
		var bounds = new List<Bounds>();
		foreach (var renderer in go.GetComponentsInChildren<Renderer>())
			bounds.Add(renderer.bounds);
		foreach (var sprite in go.GetComponentsInChildren<tk2dBaseSprite>())
			bounds.Add(new Bounds(sprite.transform.position, Vector3.Scale(sprite.transform.lossyScale, sprite.scale)));
		if (bounds.Count == 0)
			return new Bounds(go.transform.position, Vector3.zero);
		var all = bounds[0];
		foreach (var b in bounds)
			all.Encapsulate(b);
		return all;
	}
}
