/*
 * Static delegate fields carry the play scene's notifications from the game to the interface and
 * goal code, so neither side holds a reference to the other. Listeners add themselves with += when
 * enabled and remove themselves with -= when disabled, as ItemButton does for OnClickPanel. Every
 * raiser tests its field for null first, so a raise with no listeners does nothing.
 */
using System;

/// <summary>
/// The play scene's events. Each is a static delegate field that listeners add to and remove from (and may
/// test for null); the game raises it where its name says, through the FireOn... method where there is one.
/// </summary>
public static class JMFRelay
{
	/// <summary>
	/// These are plain fields, not events, so any code can assign one with =, and that replaces
	/// every listener already added; listeners use += and -= to keep each other's subscriptions.
	/// </summary>
	public static Action OnGameReady;
	public static Action OnGameStart;
	/// <summary>
	/// Raised when the level ends: (cleared, stars, score).
	/// </summary>
	public static Func<bool, int, int, int> OnGameOver;
	public static Action OnPlayerMove;
	public static Action OnShuffle;
	public static Action OnStartBonus;
	public static Action OnBoardStable;
	public static Action<int> OnFinishCombo;
	public static Action<long> OnChangeScore;
	public static Action<int> OnAchieveStar;
	public static Action<int> OnChangeRemainMove;
	public static Action<Point> OnClickPiece;
	/// <summary>
	/// Every enabled ItemButton receives each panel tap. Each button ignores it unless its toggle
	/// is on and its item is the overlay's equipment, so one tap reaches ItemUseManager.Use only
	/// once.
	/// </summary>
	public static Action<Point> OnClickPanel;

	public static Action<int, int> OnCollectJewel;
	public static Action<SJ_COMBINE_TYPE, int> OnCollectSpecialJewel;
	public static Action<BLOCKER_TYPE, int> OnCollectBlocker;
	public static Action<BLOCKER_TYPE, int> OnCollectBlockerForDisplay;
	public static Action<SINKER_TYPE, int> OnCollectTreasure;
	public static Action<SINKER_TYPE, int> OnCollectTreasureForDisplay;
	public static Action<int> OnChangeRemainBurstCake;
	/// <summary>
	/// CagePanel raises this from its collect animation's callback, with the cages still on the
	/// board, so the count arrives after the icon lands. ColorIcingPanel does the same for
	/// OnChangeRemainIcing, while CaramelPanel raises OnChangeRemainCaramel at once.
	/// </summary>
	public static Action<int> OnChangeRemainCage;
	public static Action<int> OnChangeRemainCake;
	public static Action<int> OnChangeRemainCaramel;
	public static Action<int> OnChangeRemainChameleon;
	public static Action<int> OnChangeRemainCocoaMarshmallow;
	public static Action<int> OnChangeRemainGold;
	public static Action<int> OnChangeRemainIcing;
	public static Action<int> OnChangeRemainMystery;
	public static Action<int> OnChangeRemainPenguinForDisplay;
	public static Action<int> OnChangeRemainPie;
	public static Action<int> OnChangeRemainPuzzle;
	public static Action OnChangeRemainShadeForDisplay;
	public static Action<int> OnChangeRemainSnow;
	public static Action<int> OnChangeRemainTimeBomb;
	public static Action<int> OnChangeRemainTwotwo;

	/// <summary>
	/// Each raiser tests the field for null and then invokes it. A multicast delegate calls its
	/// listeners in the order they were added, and an exception thrown by one skips the rest.
	/// </summary>
	public static void FireOnBoardStable()
	{
		if (OnBoardStable != null) OnBoardStable();
	}

	public static void FireOnFinishCombo(int comboCount)
	{
		if (OnFinishCombo != null) OnFinishCombo(comboCount);
	}

	public static void FireOnCollectBlocker(BLOCKER_TYPE type, int remainCount)
	{
		if (OnCollectBlocker != null) OnCollectBlocker(type, remainCount);
	}

	public static void FireOnCollectBlockerForDisplay(BLOCKER_TYPE type, int remainCount)
	{
		if (OnCollectBlockerForDisplay != null) OnCollectBlockerForDisplay(type, remainCount);
	}

	public static void FireOnCollectTreasure(SINKER_TYPE type, int remainCount)
	{
		if (OnCollectTreasure != null) OnCollectTreasure(type, remainCount);
	}

	public static void FireOnCollectTreasureForDisplay(SINKER_TYPE type, int remainCount)
	{
		if (OnCollectTreasureForDisplay != null) OnCollectTreasureForDisplay(type, remainCount);
	}

	public static void FireOnCollectJewel(int colorIndex, int remainCount)
	{
		if (OnCollectJewel != null) OnCollectJewel(colorIndex, remainCount);
	}

	public static void FireOnCollectSpecialJewel(SJ_COMBINE_TYPE type, int remainCount)
	{
		if (OnCollectSpecialJewel != null) OnCollectSpecialJewel(type, remainCount);
	}

	public static void FireOnChangeRemainPuzzle(int remainCount)
	{
		if (OnChangeRemainPuzzle != null) OnChangeRemainPuzzle(remainCount);
	}

	public static void FireOnChangeRemainChameleon(int remainCount)
	{
		if (OnChangeRemainChameleon != null) OnChangeRemainChameleon(remainCount);
	}

	public static void FireOnChangeRemainPie(int remainCount)
	{
		if (OnChangeRemainPie != null) OnChangeRemainPie(remainCount);
	}

	public static void FireOnChangeRemainGold(int remainCount)
	{
		if (OnChangeRemainGold != null) OnChangeRemainGold(remainCount);
	}

	public static void FireOnChangeRemainPenguinForDisplay(int remainCount)
	{
		if (OnChangeRemainPenguinForDisplay != null) OnChangeRemainPenguinForDisplay(remainCount);
	}

	public static void FireOnChangeRemainShadeForDisplay()
	{
		if (OnChangeRemainShadeForDisplay != null) OnChangeRemainShadeForDisplay();
	}

	/// <summary>
	/// These three raisers begin with a lower-case letter but work like the FireOn methods. The
	/// count fields with no raiser here are invoked directly, as the panel classes do.
	/// </summary>
	public static void onChangeRemainTwotwo(int remainCount)
	{
		if (OnChangeRemainTwotwo != null) OnChangeRemainTwotwo(remainCount);
	}

	public static void onChangeRemainSnow(int remainCount)
	{
		if (OnChangeRemainSnow != null) OnChangeRemainSnow(remainCount);
	}

	public static void onChangeRemainCocoaMarshmallow(int remainCount)
	{
		if (OnChangeRemainCocoaMarshmallow != null) OnChangeRemainCocoaMarshmallow(remainCount);
	}
}
