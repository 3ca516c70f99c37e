/*
 * Drives the move-counter display from relay events, subscribing on enable and unsubscribing on
 * disable. OnGameReady counts up to the allowed moves, and OnGameStart sets the number directly.
 * Each change of remaining moves animates the number. It can show a one-time warning banner, pulse
 * the number red while 1 to 5 moves remain, or play bonus particles during the bonus state.
 */
using PriveLio;
using PriveLio.Diagnostics;
using Holoville.HOTween;
using TMPro;
using UnityEngine;

public class TimeOrMove : MonoBehaviour
{
	private const float WARNING_TIME_AMOUNT = 10f;
	private const int WARNING_MOVE_AMOUNT = 5;
	public  TextMeshPro clearCondition;
	public  TextMeshPro count;
	public  GameObject warningMessage;
	public ParticleSystem bonusEffect;
	private Sequence warningSeq;

	private void OnEnable()
	{
		JMFRelay.OnGameReady        += OnGameReady;
		JMFRelay.OnGameStart        += OnGameStart;
		JMFRelay.OnChangeRemainMove += OnChangeRemainMove;
		bonusEffect.Stop();
	}

	private void OnDisable()
	{
		JMFRelay.OnGameReady        -= OnGameReady;
		JMFRelay.OnGameStart        -= OnGameStart;
		JMFRelay.OnChangeRemainMove -= OnChangeRemainMove;
		StopWarningEffect();
	}

	/// <summary>
	/// Resets the label and the yellow colour because StopWarningEffect restores only the scale,
	/// not the red the warning tweened in.
	/// </summary>
	private void OnGameReady()
	{
		clearCondition.text = "MOVES";
		count.color         = new Color(1.0f,0.931f,0,1);
		TextMeshEx.IncreaseNumberWithAnimation(count, JMFUtils.GM.AllowedMoves, 0.5f, null);
		StopWarningEffect();
	}

	private void OnGameStart()
	{
		clearCondition.text = "MOVES";
		count.color         = new Color(1.0f,0.931f,0,1);
		count.text          = JMFUtils.GM.AllowedMoves.ToString();
		StopWarningEffect();
	}

	private void OnChangeRemainMove(int remainMove)
	{
		TextMeshEx.IncreaseNumberWithAnimation(count, Mathf.Max(0, remainMove), 0.5f, null);

		// The banner shows only when the count reaches exactly 5 on a level allowing at least 20
		// moves, outside the bonus state. With 20 allowed moves it appears once at 5; a 15-move
		// level never shows it but still pulses.
		if (remainMove > 0 && remainMove == WARNING_MOVE_AMOUNT && JMFUtils.GM.AllowedMoves >= 20 && JMFUtils.GM.State != JMF_GAMESTATE.BONUS)
		{
            BMSoundHelper.Play("alert5move", false, 1f);

			warningMessage.SetActive(true);
			// Start and end are both 15 units left of the rest position. The From tween slides the
			// banner in from there over 0.5 s. At 4 s it slides back out over 1 s, and the
			// sequence completes at 5 s and hides it.
			Vector3 start = warningMessage.transform.localPosition;
			start.x      -= 15f;

			Vector3 end = warningMessage.transform.localPosition;
			end.x      -= 15f;

			Sequence seq = new Sequence(new SequenceParms().OnComplete(() =>                                  
				{
					warningMessage.SetActive(false);
				}));

			var p1 = new TweenParms()
				.Prop("localPosition", start)
				.Ease(EaseType.EaseOutBack);

			var p2 = new TweenParms()
				.Prop("localPosition", end)
				.Ease(EaseType.EaseOutBack);

			seq.Append(HOTween.From(warningMessage.transform, 0.5f, p1));
			seq.Insert( 4f, HOTween.To(warningMessage.transform, 1f, p2));
			seq.Play();
		}

		// In the bonus state the number bounces, any warning pulse is stopped and the bonus
		// particles start. The return skips the warning checks below.
		if (JMFUtils.GM.State == JMF_GAMESTATE.BONUS)
		{
			AnimateGain(count.gameObject);
			StopWarningEffect();
			StartBonusEffect();
			return;
		}

		// A count from 1 to 5 pulses red; a count of 0 or above 5 bounces once and clears any
		// pulse.
		if (JMFUtils.GM.State != JMF_GAMESTATE.BONUS && remainMove > 0 && remainMove <= WARNING_MOVE_AMOUNT )
		{
			StartWarningEffect();
		}

		else
		{
			AnimateGain(count.gameObject);
			StopWarningEffect();
		}
	}

	/// <summary>
	/// Kills any running pulse first so two looping sequences never fight over the scale. In each
	/// half-cycle the number squashes over 0.15 s and restores over 0.2 s while turning red over
	/// 0.35 s. A 0.1 s pause follows, and the yoyo loop repeats this without end.
	/// </summary>
	private void StartWarningEffect()
	{
		if (warningSeq != null)
			StopWarningEffect();

		warningSeq = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));

		var p1 = new TweenParms()
			.Prop("localScale", new Vector3(0.85f, 1.05f, 1f))
			.Ease(EaseType.EaseOutBack);

		warningSeq.Insert(0, HOTween.To(count.transform, 0.15f, p1));

		p1 = new TweenParms()
			.Prop("localScale", new Vector3(1, 1, 1))
			.Ease(EaseType.EaseOutBack);

		warningSeq.Insert(0.15f, HOTween.To(count.transform, 0.2f, p1));

		var p2 = new TweenParms()
			.Prop("color", new Color(1.0f,0.32f,0.32f,1f));

		warningSeq.Insert(0, HOTween.To(count, 0.35f, p2));
		warningSeq.AppendInterval(0.1f);
		warningSeq.Play();
	}

	public void StartBonusEffect()
	{
		bonusEffect.Play();
	}

	private void StopWarningEffect()
	{
		if (warningSeq != null)
		{
			warningSeq.Kill();
			warningSeq = null;
		}

		count.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Completing any tween with this object's instance id first stops repeated calls from
	/// stacking. The scale then goes to 1.2 and back, 0.14 s each way, through the two yoyo loops.
	/// </summary>
	private Tweener AnimateGain(GameObject go)
	{
		Debugger.Assert(go != null, "TimeOrMove.AnimateGain : go is null");
		HOTween.Complete(go.GetInstanceID());

		var parm = new TweenParms()
			.Prop("localScale", Vector3.one * 1.2f)
			.IntId(go.GetInstanceID())
			.Loops( 2, LoopType.Yoyo)
			.Ease(EaseType.EaseInOutQuad);

		return HOTween.To(go.transform, 0.14f, parm);
	}
}
