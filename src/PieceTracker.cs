using UnityEngine;

/// <summary>
/// Put on a hole of the tutorial's curtain over a board cell: a touch there reaches the board, so
/// that the piece under it can be swapped or tapped through the curtain.
/// </summary>
public class PieceTracker : MonoBehaviour
{
	/// <summary>The cell under the hole.</summary>
	public Point PT;

	/// <summary>A swipe on the hole: the piece at PT is swapped toward dir, if the game takes it.</summary>
	public bool Swipe(JMF_DIRECTION dir)
	{
		return JMFUtils.GM.Swipe(PT, dir);
	}

	/// <summary>A tap on the hole: the board's cell at PT is tapped.</summary>
	public void Tap()
	{
		JMFUtils.GM.Tap(PT);
	}
}
