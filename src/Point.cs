/// <summary>
/// A cell of the board: X is the column from the left, Y the row from the bottom.
/// </summary>
public struct Point
{
	public int X;
	public int Y;

	public Point(int x, int y)
	{
		X = x;
		Y = y;
	}

	public int x { get { return X; } }
	public int y { get { return Y; } }

	public override string ToString()
	{
		return "(" + X + "," + Y + ")";
	}
}
