/*
 * Shows a pooled word popup: a sprite named after the word type bounces in, holds, then fades and
 * rises before the object returns to the pool. ShowWord plays a matching sound and starts the
 * HOTween sequence, whose completion hands the object back through BMPool.Abandon. A separate
 * lollipop path shows a second object for 2.7 seconds, and CoHideLollipop returns the object to
 * the pool. Reset and OnDisable undo what the tweens change so a reused instance starts clean.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections;
using UnityEngine;

public class WordEffect : BMRecycler
{
    public tk2dSprite image;
    public GameObject lollipop;
    /// <summary>
    /// Indexed by (int)wordType for both the sprite name and the sound suffix, so the order must
    /// follow WORD_TYPE.
    /// </summary>
    static readonly string[] WORDS = { "good", "great", "fantastic", "perfect", "awesome", "crazy", "shuffling", "bonustime" };

    private WORD_TYPE wordType;
    private Sequence seq;
    private bool isAvailableSkip = false;

    /// <summary>
    /// Restores the position, alpha and skip flag that the tweens and the lollipop path change.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        transform.localPosition = Vector3.zero;
        image.color = Color.white;
        isAvailableSkip = false;

        lollipop.SetActive(false);
    }

    private void OnDisable()
    {
        if (seq != null)
        {
            seq.Kill();
            seq = null;
        }
    }

    public void ShowWord(WORD_TYPE _wordType)
    {
        lollipop.SetActive(false);
        image.gameObject.SetActive(false);

        wordType = _wordType;

        // SHUFFLE uses a fixed sound; the other branches build "compose_" plus the word.
        if (wordType == WORD_TYPE.SHUFFLE)
        {
            BMSoundHelper.Play("change_block");
            ShowEffect();
        }
        else if (wordType == WORD_TYPE.BONUS)
        {
            BMSoundHelper.Play("compose_" + WORDS[(int)wordType]);
            ShowEffect();
        }
        else
        {
            BMSoundHelper.Play("compose_" + WORDS[(int)wordType]);
            ShowEffect();

        }


    }

    void ShowEffect()
    {
        image.gameObject.SetActive(true);
        image.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        image.spriteName = WORDS[(int)wordType];
        // The sequence ends at 1.4 seconds (1.3 plus 0.1), and only then is the object returned to
        // the pool.
        seq = new Sequence(new SequenceParms().OnComplete(delegate () { BMPool.Abandon(gameObject); }));

        TweenParms tp = new TweenParms()
            .Prop("localScale", Vector3.one * 1.1f)
            .Ease(EaseType.EaseOutBounce);
        seq.Insert(0, HOTween.To(image.transform, .8f, tp));

        tp = new TweenParms()
            .Prop("color", new Color(1, 1, 1, 0));
        // The fade and the rise both start at 1.3 seconds, leaving about half a second of hold
        // after the 0.8-second bounce.
        seq.Insert(1.3f, HOTween.To(image, .1f, tp));

        tp = new TweenParms()
            .Prop("localPosition", new Vector3(0, 4.5f, 0));
        seq.Insert(1.3f, HOTween.To(transform, .1f, tp));

        seq.Play();
    }

    public IEnumerator CoShowEffectLollipop(Vector3 campos)
    {
        image.gameObject.SetActive(false);

        BMSoundHelper.Play("bonus_time");

        isAvailableSkip = true;

        lollipop.SetActive(true);

        if (!isAvailableSkip)
            yield break;

        yield return new WaitForSeconds(2.7f);

        lollipop.SetActive(false);

        if (!isAvailableSkip)
            yield break;
    }

    private void OnClickSkipArea(tk2dUIItem item)
    {
        isAvailableSkip = false;
    }

    /// <summary>
    /// Ending the lollipop path returns the object to the pool only through this method.
    /// </summary>
    public IEnumerator CoHideLollipop()
    {
        yield return new WaitForSeconds(0.3f);

        BMPool.Abandon(gameObject);
    }
}
