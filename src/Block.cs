using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The view of a piece on its pooled GameObject (beside the piece's tk2dSprite). The counts are the
/// time bombs and mystery pieces of the current board, which the board keeps.
/// </summary>
public class Block : MonoBehaviour
{
	public static int TotalCount_MoveBomb;
	public static int TotalCount_RandomChanger;

	private Tweener idleTween;

	/// <summary>
	/// Shows the twotwo of that colour ("red" ... "orange") breathing until the object goes back to the pool.
	/// </summary>
	public void StartTwotwoIdleAnimation(string colorName)
	{
		StopIdleAnimation();
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		sprite.SetSprite("twotwo_" + colorName);
		idleTween = HOTween.To(sprite, 0.6f, new TweenParms()
			.Prop("scale", Vector3.one * 1.08f)
			.Loops(-1, LoopType.Yoyo)
			.Ease(EaseType.EaseInOutSine));
	}

	private void StopIdleAnimation()
	{
		if (idleTween == null)
		{
			return;
		}
		idleTween.Kill();
		idleTween = null;
		GetComponent<tk2dSprite>().scale = Vector3.one;
	}

	private void OnDisable()
	{
		StopIdleAnimation();
	}
}
