using UnityEngine;

// The special pieces that a match or an offer makes (beside VerticalPiece and TwotwoPiece); their values come
// from DefaultValueSetter.

public class HorizontalPiece : PieceDefinition
{
	/// <summary>
	/// Set when a combination with another special piece runs this piece's power instead of its own effect.
	/// </summary>
	public bool doNotShowEffect;
}

public class BombPiece : PieceDefinition
{
	/// <summary>
	/// Set when a combination with another special piece runs this piece's power instead of its own effect.
	/// </summary>
	public bool doNotShowEffect;
}

public class XPiece : PieceDefinition
{
	/// <summary>
	/// Set when a combination with another special piece runs this piece's power instead of its own effect.
	/// </summary>
	public bool doNotShowEffect;
}

/// <summary>
/// The rainbow piece (five in a row).
/// </summary>
public class SpecialFive : PieceDefinition
{
	/// <summary>
	/// The trail prefab of its flying effect.
	/// </summary>
	public GameObject rainbowTail;
}

public class RainbowBombPiece : PieceDefinition
{
}

public class RainbowXPiece : PieceDefinition
{
}
