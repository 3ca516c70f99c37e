using UnityEngine;

/// <summary>
/// Helpers of the play scene.
/// </summary>
public static class JMFUtils
{
	/// <summary>
	/// The play scene's GameManager (it sets itself here when it wakes).
	/// </summary>
	public static GameManager GM { get; set; }

	/// <summary>
	/// Gives an object made outside the board (a flying goal icon) the board's scale, so that it shows at the
	/// size of the pieces it stands for.
	/// </summary>
	public static void autoScale(GameObject go)
	{
		Vector3 board = GM.transform.lossyScale;
		Transform parent = go.transform.parent;
		Vector3 outer = parent == null ? Vector3.one : parent.lossyScale;
		go.transform.localScale = new Vector3(board.x / outer.x, board.y / outer.y, board.z / outer.z);
	}
}
