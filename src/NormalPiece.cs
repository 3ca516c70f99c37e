using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ordinary coloured piece: a row or column of three or more of one colour matches and is
/// destroyed.
/// </summary>
public class NormalPiece : PieceDefinition
{
	public GameObject rainbowTail;

	public override List<Board> GetMatchedBoards(List<Board> linkX, List<Board> linkY)
	{
		List<Board> matchedBoards = new List<Board>();
		if (linkX.Count >= 2) matchedBoards.AddRange(linkX);
		if (linkY.Count >= 2) matchedBoards.AddRange(linkY);
		return matchedBoards;
	}

	/// <summary>The origin is destroyed here; the caller hits the linked boards.</summary>
	public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, List<Board> linkSquare, out int score)
	{
		score = 0;
		if (GetMatchedBoards(linkX, linkY).Count == 0) return false;

		score = bd.Hit(true, true);
		return true;
	}
}
