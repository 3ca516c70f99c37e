using System.Linq;
using Data;

/// <summary>
/// Which way the pieces fall on each cell. The level's dropDirections (81 values, rows from the top as
/// in the layout; 0 down, 1 up, 2 left, 3 right, as GameManager.GetDropDirection reads them) give each
/// Board.dropDirection; without them a reverse-gravity level drops every cell up. On a reverse-gravity
/// level GameManager.reverseGravityY is the highest row that drops up: the pieces at or below it rise
/// toward it and the ones above fall toward it (DropPump). Left and right only turn a collected
/// sinker's pop (MissionCollectManager).
/// </summary>
public static class Drops
{
	public static void Lay(GameManager gm, Level level)
	{
		foreach (Board bd in gm.Boards)
		{
			int index = (GameManager.Height - 1 - bd.Y) * GameManager.Width + bd.X;
			bd.dropDirection = level.dropDirections != null ? level.dropDirections[index] : level.isReverseGravityUseLevel ? 1 : 0;
		}
		GameManager.reverseGravityY = level.isReverseGravityUseLevel
			? gm.Boards.Where(bd => bd.dropDirection == 1).Select(bd => bd.Y).DefaultIfEmpty(-1).Max()
			: -1;
	}
}
