// The board's other piece kinds: blockers, collectables and obstacles. Their values come from
// DefaultValueSetter; what they do beyond that is the board's part.

/// <summary>
/// A blocker that the level's blocker goals count; Type indexes the level's blockers array.
/// </summary>
public abstract class BlockerPiece : PieceDefinition
{
	public abstract BLOCKER_TYPE Type { get; }
}

public class SpiralSnowPiece : BlockerPiece
{
	public override BLOCKER_TYPE Type { get { return BLOCKER_TYPE.DEFAULT_BLOCKER; } }
}

public class JollyfishPiece : BlockerPiece
{
	public override BLOCKER_TYPE Type { get { return BLOCKER_TYPE.MULTI_BLOCKER_1; } }
}

/// <summary>
/// The two-layer multi blocker; it counts as the multi blocker goal.
/// </summary>
public class Jollyfish2Piece : BlockerPiece
{
	public override BLOCKER_TYPE Type { get { return BLOCKER_TYPE.MULTI_BLOCKER_1; } }
}

public class ChocolateCaramelPiece : BlockerPiece
{
	public override BLOCKER_TYPE Type { get { return BLOCKER_TYPE.INCREASER_HOLDER; } }
}

public class SugarCookiePiece : BlockerPiece
{
	public override BLOCKER_TYPE Type { get { return BLOCKER_TYPE.CHANGER_TO_NORMALBLOCK; } }
}

/// <summary>
/// A sinker: it falls to the level's sinker goal cells, where it is collected; Type indexes the level's sinkers
/// array.
/// </summary>
public abstract class TreasurePiece : PieceDefinition
{
	public abstract SINKER_TYPE Type { get; }
}

public class IcePopPiece : TreasurePiece
{
	public override SINKER_TYPE Type { get { return SINKER_TYPE.SINKER_1; } }
}

public class IcecreamConePiece : TreasurePiece
{
	public override SINKER_TYPE Type { get { return SINKER_TYPE.SINKER_2; } }
}

public class CollectPenguinPiece : TreasurePiece
{
	public override SINKER_TYPE Type { get { return SINKER_TYPE.SINKER_3; } }
}

public class Collect04Piece : TreasurePiece
{
	public override SINKER_TYPE Type { get { return SINKER_TYPE.SINKER_4; } }
}

public class Collect05Piece : TreasurePiece
{
	public override SINKER_TYPE Type { get { return SINKER_TYPE.SINKER_5; } }
}

/// <summary>
/// A piece that stops an item's line sweep.
/// </summary>
public class BoosterEffectAbsorberPiece : PieceDefinition
{
}

public class Boss4Piece : PieceDefinition
{
}

public class ChameleonPiece : PieceDefinition
{
}

public class CocoaMarshmallowPiece : PieceDefinition
{
}

public class GlazedPiece : PieceDefinition
{
}

public class GoldPiece : PieceDefinition
{
}

public class GravityUpPiece : PieceDefinition
{
}

public class LineCakePiece : PieceDefinition
{
}

public class MysteryPiece : PieceDefinition
{
}

public class PawPiece : PieceDefinition
{
}

/// <summary>
/// The climber; it neither falls nor matches.
/// </summary>
public class PenguinPiece : PieceDefinition
{
}

public class TimeBombPiece : PieceDefinition
{
}
