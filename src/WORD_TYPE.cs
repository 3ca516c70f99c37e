/// <summary>
/// The words of WordEffect, in the order of WordEffect.WORDS.
/// </summary>
public enum WORD_TYPE
{
	GOOD,
	GREAT,
	FANTASTIC,
	PERFECT,
	AWESOME,
	CRAZY,
	SHUFFLE,
	BONUS,
}
