using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The puzzle pieces of a level: each Info names a piece's picture and turn and the cell it starts at.
/// </summary>
public class PuzzleControl : MonoBehaviour
{
	/// <summary>
	/// Puzzle.cs indexes its sprite arrays by these values, so the order is theirs.
	/// </summary>
	public enum IMAGE_TYPE
	{
		PUZZLE2x1,
		PUZZLE2x2,
		PUZZLE2x3,
		PUZZLE_BOMB2x1,
		PUZZLE_BOMB2x2,
		PUZZLE_RAINBOW2x1,
	}

	public class Info
	{
		public IMAGE_TYPE ImageType;
		/// <summary>Degrees about z: 0, 90, 180 or 270.</summary>
		public int Rotate;
		/// <summary>The owner cell: the piece covers it and the cells right of and below it.</summary>
		public int X;
		public int Y;

		/// <summary>
		/// The cells the piece covers, owner first: a WxH picture spans W columns and H rows, turned by 90 or
		/// 270 degrees H columns and W rows (row 0 is the top row).
		/// </summary>
		public List<Point> GetCells()
		{
			int width = 2;
			int height = 1;
			if (ImageType == IMAGE_TYPE.PUZZLE2x2 || ImageType == IMAGE_TYPE.PUZZLE_BOMB2x2)
			{
				height = 2;
			}
			else if (ImageType == IMAGE_TYPE.PUZZLE2x3)
			{
				height = 3;
			}
			if (Rotate == 90 || Rotate == 270)
			{
				int t = width;
				width = height;
				height = t;
			}
			List<Point> cells = new List<Point>();
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					cells.Add(new Point(X + x, Y + y));
				}
			}
			return cells;
		}
	}
}
