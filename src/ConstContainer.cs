/// <summary>
/// Constants shared by the board and its effects.
/// </summary>
public class ConstContainer
{
	/// <summary>
	/// The eight directions a line can point to, clockwise from UP.
	/// </summary>
	public enum PIECE_DIRECTION
	{
		UP,
		UPRIGHT,
		RIGHT,
		DOWNRIGHT,
		DOWN,
		DOWNLEFT,
		LEFT,
		UPLEFT,
	}
}
