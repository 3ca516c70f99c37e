using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The play scene's own handler, the one Scene.CurrentScene() returns while a level is played: it
/// passes the game's readiness on to the play overlay, keeps the items used in the level and pauses
/// the game on escape. It offers the tutorial's lessons: when the level starts (step 0) and when the
/// board settles after the player's moves (step = the moves made), the first lesson for the level
/// and step opens.
/// </summary>
public class PlaySceneHandler : MonoBehaviour
{
	/// <summary>The items used in this level, by name, in the order they were used.</summary>
	public readonly List<string> usedItems = new List<string>();

	/// <summary>The player's moves in this level, the step that the lessons name.</summary>
	int step;
	/// <summary>The last step asked for a lesson, so that each step is asked once.</summary>
	int askedStep;

	/// <summary>Opens the level in a fresh play scene: the random is seeded with the level, the play scene loads, its overlay opens and the game starts.</summary>
	public static void OpenLevel(Data.Level level)
	{
		Random.InitState(level.GlobalIndex);
		Scene.LoadScene("PlayScene");
		JMFUtils.GM.CurrentLevel = level;
		Scene.ShowOverlay("PlayOverlay", level);
		JMFUtils.GM.StartGame(level);
	}

	void OnEnable()
	{
		JMFRelay.OnGameReady += OnGameReady;
		JMFRelay.OnGameStart += OnGameStart;
		JMFRelay.OnPlayerMove += OnPlayerMove;
		JMFRelay.OnBoardStable += OnBoardStable;
	}

	void OnDisable()
	{
		JMFRelay.OnGameReady -= OnGameReady;
		JMFRelay.OnGameStart -= OnGameStart;
		JMFRelay.OnPlayerMove -= OnPlayerMove;
		JMFRelay.OnBoardStable -= OnBoardStable;
	}

	/// <summary>The board is built: the play overlay shows the level's title and goals.</summary>
	void OnGameReady()
	{
		usedItems.Clear();
		Scene.SendMessage<PlayOverlayHandler>("OnGameReady", JMFUtils.GM.CurPlayLevel);
	}

	/// <summary>The level starts: step 0's lesson, if any.</summary>
	void OnGameStart()
	{
		step = 0;
		OfferTutorial();
	}

	void OnPlayerMove()
	{
		step++;
	}

	/// <summary>The board has settled: the lesson of a step newly reached, if any.</summary>
	void OnBoardStable()
	{
		if (step != askedStep)
			OfferTutorial();
	}

	void OfferTutorial()
	{
		askedStep = step;
		string id = TutorialOverlayHandler.GetAvailable(JMFUtils.GM.CurrentLevel.GlobalIndex, step);
		if (id != null)
			TutorialOverlayHandler.Activate(id);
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
