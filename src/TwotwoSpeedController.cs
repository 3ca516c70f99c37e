/*
 * Holds inspector-tuned durations and eases for a two-stage move: from the start to a next
 * position, a stay, then from there to the target. Awake publishes the instance through Me, and
 * the last one to wake replaces any earlier one.
 */
using UnityEngine;
using DG.Tweening;

public class TwotwoSpeedController : MonoBehaviour 
{
	private static TwotwoSpeedController me;
	public static TwotwoSpeedController Me { get { return me; } }

	public float fromStart2NextPos_Min = 0.15f;
	public float fromStart2NextPos_Max = 0.15f;
	public float stayTime              = 0.7f;
	public float fromNextPosToTarget_Min = 0.3f;
	public float fromNextPosToTarget_Max = 0.3f;

	public DG.Tweening.Ease easeFromStart2NextPos = Ease.Linear;
	public DG.Tweening.Ease easeFromNextPos2Target = Ease.Linear;

	private void Awake() { me = this; }            
}
