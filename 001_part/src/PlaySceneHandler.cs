using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The play scene's own handler, the one Scene.CurrentScene() returns while a level is played: it
/// passes the game's readiness on to the play overlay, keeps the items used in the level and pauses
/// the game on escape.
/// </summary>
public class PlaySceneHandler : MonoBehaviour
{
	/// <summary>The items used in this level, by name, in the order they were used.</summary>
	public readonly List<string> usedItems = new List<string>();

	void OnEnable()
	{
		JMFRelay.OnGameReady += OnGameReady;
	}

	void OnDisable()
	{
		JMFRelay.OnGameReady -= OnGameReady;
	}

	/// <summary>The board is built: the play overlay shows the level's title and goals.</summary>
	void OnGameReady()
	{
		usedItems.Clear();
		Scene.SendMessage<PlayOverlayHandler>("OnGameReady", JMFUtils.GM.CurPlayLevel);
	}

	void MarkOnUseItem(string itemName)
	{
		usedItems.Add(itemName);
	}

	/// <summary>Back, or the pause button: pauses the game under the pause popup, and closing it resumes.</summary>
	void OnEscape()
	{
		if (Scene.CurrentPopup() != null || JMFUtils.GM.State != JMF_GAMESTATE.PLAY)
			return;
		JMFUtils.GM.Pause();
		Scene.ShowPopup("PausePopup", null, param => JMFUtils.GM.Resume());
	}
}
