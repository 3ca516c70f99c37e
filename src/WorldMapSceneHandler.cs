using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The world scene's own handler, the one Scene.CurrentScene() returns on the world map: it moves
/// the map of levels to the player's last level and opens the ready popup of the next level to play.
/// </summary>
public class WorldMapSceneHandler : MonoBehaviour
{
	/// <summary>True while the map moves; the map's buttons wait for it.</summary>
	public static bool isMove;

	/// <summary>The map of levels; level n sits levelSpacing * (n - 1) up the map.</summary>
	public Transform map;
	public float levelSpacing = 2.0f;

	/// <summary>The last level that the player may play: the one after the last cleared, or the last one.</summary>
	public static Data.Level LastLevel()
	{
		var root = DataContainer<Data.Root>.Data;
		int next = root.gameData.record.CurrentClearLevel + 1;
		Data.Level last = null;
		foreach (var theme in root.themes)
		{
			foreach (var episode in theme.episodes)
			{
				foreach (var level in episode.levels)
				{
					if (level.GlobalIndex <= next && (last == null || level.GlobalIndex > last.GlobalIndex))
						last = level;
				}
			}
		}
		return last;
	}

	/// <summary>Opens the ready popup of the next level to play (the quest rows' Play).</summary>
	void RobbyAndNextReadyPopupDisplay()
	{
		var level = LastLevel();
		if (level == null)
			return;
		Scene.ShowPopup("ReadyPopup", level);
	}

	/// <summary>Moves the map so that the last level is in the middle of the screen.</summary>
	void GoToLastLevel()
	{
		var level = LastLevel();
		if (level == null || isMove)
			return;
		isMove = true;
		var pos = new Vector3(map.localPosition.x, -levelSpacing * (level.GlobalIndex - 1), map.localPosition.z);
		HOTween.To(map, 0.5f, new TweenParms().Prop("localPosition", pos).Ease(EaseType.EaseInOutSine).OnComplete(() => isMove = false));
	}
}
