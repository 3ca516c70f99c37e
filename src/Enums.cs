/// <summary>
/// The board's enums. Where an enum indexes a level's goal array (BLOCKER_TYPE for blockers, COLOR_TYPE for
/// numToGet, SINKER_TYPE for sinkers, SJ_COMBINE_TYPE for specialPieces) its order is that array's order; the
/// names of COLOR_TYPE, SINKER_TYPE and SJ_COMBINE_TYPE also make the goal slots' keys and sprite names.
/// </summary>
public enum BLOCKER_TYPE
{
	INCREASER_HOLDER,
	MULTI_BLOCKER_1,
	DEFAULT_BLOCKER,
	CHANGER_TO_NORMALBLOCK,
}

public enum BOARD_STATE
{
	STABLE,
	DROP,
	HIT,
}

/// <summary>
/// The items sold in the BuyPopup, spelled as GAME_ITEM (PlayOverlayHandler parses one into the other).
/// </summary>
public enum BOOST_ITEM_TYPE
{
	HAMMER,
	HONEY_STICK,
	HONEY_BRUSH,
	CHANGE_LOLLIPOP,
	MAGIC_WAND,
	MYSTIC_POWDER,
}

/// <summary>
/// The six piece colours, in the order of every colour list of DefaultValueSetter.
/// </summary>
public enum COLOR_TYPE
{
	RED,
	YELLOW,
	GREEN,
	BLUE,
	PURPLE,
	ORANGE,
}

public enum GAME_ITEM
{
	NONE,
	HAMMER,
	HONEY_STICK,
	HONEY_BRUSH,
	CHANGE_LOLLIPOP,
	MAGIC_WAND,
	MYSTIC_POWDER,
}

public enum JMF_DIRECTION
{
	NONE,
	UP,
	DOWN,
	LEFT,
	RIGHT,
	UPLEFT,
	UPRIGHT,
	DOWNLEFT,
	DOWNRIGHT,
}

public enum JMF_GAMESTATE
{
	READY,
	PLAY,
	SHUFFLE,
	BONUS,
	PAUSE,
	CLEAR,
	FAIL,
}

public enum LINE_EFFECT_TYPE
{
	NORMAL,
	BIG,
}

public enum MISSION_TYPE
{
	BLOCK_RED,
	BLOCK_YELLOW,
	BLOCK_GREEN,
	BLOCK_BLUE,
	BLOCK_PURPLE,
	BLOCK_ORANGE,
	BIG_BLOCKER,
	BIG_BURST_BLOCKER,
	BOOSTER_BOMB,
	BOOSTER_LINE,
	BOOSTER_RAINBOW,
	BOOSTER_X,
	BOSS,
	CAGE,
	CHAMELEON,
	CHANGER_TO_NORMALBLOCK,
	CLIMBER,
	COLOR_BLOCKER,
	DEFAULT_BLOCKER,
	FIXED_MULTI_BLOCKER,
	HIDDEN_BLOCK,
	INCREASER,
	INCREASER_HOLDER,
	MOVING_MOLE,
	MULTI_BLOCKER,
	MULTI_COLOR_BLOCKER,
	PAWS,
	PUZZLE,
	RANDOM_CHANGER,
	SINKER1,
	SINKER2,
	SINKER3,
	SINKER4,
	SINKER5,
	TIMEBOMB,
	UNDER_LAYER,
}

/// <summary>
/// A board panel's kind as the goals see it; NONE for every panel that no goal tells apart.
/// </summary>
public enum PANELTYPE
{
	NONE,
	CAGE,
	BIG_BURST_BLOCKER_A,
	BIG_BURST_BLOCKER_B,
	BIG_BURST_BLOCKER_C,
	BIG_BURST_BLOCKER_D,
}

/// <summary>
/// A piece's special kind; NONE for normal pieces and every piece that is not a match-made special.
/// </summary>
public enum PIECETYPE
{
	NONE,
	HORIZONTAL,
	VERTICAL,
	BOMB,
	X,
	TWOTWO,
}

public enum PORTAL_TYPE
{
	NONE,
	IN,
	OUT,
}

public enum PUMP_STATE
{
	IDLE,
	WAIT,
	SHUFFLE,
	DROP,
	MATCH,
	JAMJAR,
	COOKIECUTTER,
	PUZZLE,
	PIE,
	BOSS,
	CLEAR,
	FAIL,
}

/// <summary>
/// The five collectable sinkers; the names are the goal slots' keys ("SINKER_1") and, lower-cased, the icons.
/// </summary>
public enum SINKER_TYPE
{
	SINKER_1,
	SINKER_2,
	SINKER_3,
	SINKER_4,
	SINKER_5,
}

/// <summary>
/// The collected boosters; "BOOSTER_" + the name is the goal slot's key (MISSION_TYPE.BOOSTER_LINE and so on).
/// </summary>
public enum SJ_COMBINE_TYPE
{
	LINE,
	BOMB,
	RAINBOW,
	X,
	LINES,
}
