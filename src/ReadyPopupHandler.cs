using TMPro;
using UnityEngine;

/// <summary>
/// The ready popup of a level, opened from the world map with the level to play: it shows the level's
/// number; Play closes it and opens that level in the play scene, Close closes it.
/// </summary>
public class ReadyPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
	public TextMeshPro levelNumber;

	/// <summary>The level that the popup was opened with.</summary>
	Data.Level level;

	void Awake()
	{
		Director.InspectPublicField(this);
	}

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(object param)
	{
		level = (Data.Level)param;
		levelNumber.text = level.GlobalIndex.ToString();
	}

	public void OnLeavePopup()
	{
	}

	void OnClickPlay()
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup("ReadyPopup");
		PlaySceneHandler.OpenLevel(level);
	}

	void OnClickClose()
	{
		BMSoundHelper.Play("button_click");
		Scene.ClosePopup("ReadyPopup");
	}
}
