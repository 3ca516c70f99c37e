/*
 * Plays line, bomb and spreader effects on one shared object. Each public method first calls a
 * reset that switches all three child groups off and turns on only the one it needs. It then
 * starts particles or builds a HOTween Sequence kept in seq. Line effects pick a colour by index
 * into sprites, then grow the chosen line sprites to their target size and fade them out.
 * OnDisable completes any running sequence so the tweened values jump to their end state.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class SpecialEffect2 : MonoBehaviour
{
    public GameObject line;
    public GameObject spreaderLine;
    public GameObject bomb;

    public tk2dSlicedSprite[] lines;
    public tk2dSprite spreaderStick;
    public tk2dSlicedSprite[] spreaderLines;

    public ParticleSystem[] bombs;

    Sequence seq;

    /// <summary>
    /// Line colour names, picked by the index argument of the line effects; valid indices are 0 to
    /// 5.
    /// </summary>
    string[] sprites = new string[]
    {
        "eft_line_red",
        "eft_line_yellow",
        "eft_line_green",
        "eft_line_blue",
        "eft_line_purple",
        "eft_line_orange"
    };

    void OnDisable()
    {
        if (this.seq != null)
        {
            this.seq.Complete();
            this.seq = null;
        }
    }

    void Reset()
    {
        this.line.SetActive(false);
        this.spreaderLine.SetActive(false);
        this.bomb.SetActive(false);
    }

    /// <summary>
    /// Prepares only the line sprites passed in. Every entry of lines is hidden first. Each chosen
    /// one then gets the start size (x, y), the colour sprite, a zero position and fully opaque
    /// white, which undoes the fade that a previous Play left behind.
    /// </summary>
    void LineReset(List<tk2dSlicedSprite> _lines, int index, int x, int y)
    {
        PriveLio.Diagnostics.Debugger.Assert(_lines != null, "SpecialEffect2.LineReset : _lines is null");

        Reset();

        this.line.SetActive(true);

        for (int i = 0; i < this.lines.Length; i++)
        {
            lines[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < _lines.Count; i++)
        {
            _lines[i].dimensions = new Vector2(x, y);
            _lines[i].spriteName = this.sprites[index];

            _lines[i].gameObject.SetActive(true);

            _lines[i].transform.localPosition = Vector3.zero;
            _lines[i].color = Color.white;
        }
    }

    void BombReset()
    {
        Reset();

        this.bomb.SetActive(true);

        // Stopping every particle system first lets the Play calls that follow restart from the
        // beginning.
        for (int i = 0, count = this.bombs.Length; i < count; i++)
        {
            this.bombs[i].Stop();
        }
    }

    void ResetHoneyLine()
    {
        Reset();

        this.spreaderLine.SetActive(true);
        this.spreaderLine.transform.localPosition = Vector3.zero;

        for (int i = 0; i < this.spreaderLines.Length; i++)
        {
            this.spreaderLines[i].gameObject.SetActive(true);
            this.spreaderLines[i].color = Color.white;
        }

        // The middle spreader line starts with zero height, and PlayHoneyLine grows it to the
        // requested dimension.
        this.spreaderLines[1].dimensions = new Vector2(60, 0);
        this.spreaderStick.color = Color.white;
    }

    /// <summary>
    /// 가로 방향 1자 이펙트
    /// </summary>
    public void ShowEffectHorizontal(int index)
    {
        var _lines = new List<tk2dSlicedSprite>();
        // Index 0 of lines is the horizontal line and 1 the vertical one; 2 and 3 are the pair
        // used together for the X effect.
        _lines.Add(lines[0]);

        this.LineReset(_lines, index, 60, 60);
        // Grows the line from 60 by 60 to 60 wide and 1500 long over 1.2 seconds.
        this.Play(_lines, 60, 1500, 1.2f);
    }

    /// <summary>
    /// 세로 방향 1자 이펙트
    /// </summary>
    public void ShowEffectVertical(int index)
    {
        var _lines = new List<tk2dSlicedSprite>();
        _lines.Add(lines[1]);

        this.LineReset(_lines, index, 60, 60);
        this.Play(_lines, 60, 1500, 1.2f);
    }

    /// <summary>
    /// X방향 이펙트
    /// </summary>
    public void ShowEffectX(int index)
    {
        var _lines = new List<tk2dSlicedSprite>();
        _lines.Add(lines[2]);
        _lines.Add(lines[3]);

        this.LineReset(_lines, index, 60, 60);
        this.Play(_lines, 60, 1500, 1.2f);
    }

    /// <summary>
    /// 모든 방향 이펙트
    /// </summary>
    public void ShowEffectCrossLineX(int index)
    {
        var _lines = new List<tk2dSlicedSprite>();
        _lines.Add(lines[0]);
        _lines.Add(lines[1]);
        _lines.Add(lines[2]);
        _lines.Add(lines[3]);

        this.LineReset(_lines, index, 60, 60);
        this.Play(_lines, 60, 1500, 1.2f);
    }

    /// <summary>
    /// Every line's size tween starts at time 0 and its fade to transparent at 34% of dur, so with
    /// dur 1.2 the fade runs from 0.408 to 1.608 seconds. The new sequence replaces whatever seq
    /// held.
    /// </summary>
    void Play(List<tk2dSlicedSprite> _lines, int x, int y, float dur)
    {
        PriveLio.Diagnostics.Debugger.Assert(_lines != null, "SpecialEffect2.Play : _lines is null");

        this.seq = new Sequence();

        for (int i = 0, count = _lines.Count; i < count; i++)
        {
            this.seq.Insert(0f, HOTween.To(_lines[i], dur, new TweenParms().Prop("dimensions", new Vector2(x, y))));
            this.seq.Insert(dur * 0.34f, HOTween.To(_lines[i], dur, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));
        }

        this.seq.Play();
    }

    /// <summary>
    /// 주변 4칸 폭발 이펙트
    /// </summary>
    public void ShowEffectBomb()
    {
        BombReset();

        this.bombs[0].Play();   // 가장 큰 폭발 이펙트
        this.bombs[1].Play();    // 파티클
    }

    /// <summary>
    /// line + bomb 이펙트
    /// </summary>
    public void ShowEffectLineBomb(int index)
    {
        BombReset();

        var _lines = new List<tk2dSlicedSprite>();
        _lines.Add(lines[0]);
        _lines.Add(lines[1]);

        // The start size here is larger than in the single-line effects: 180 by 200, growing to
        // 180 by 1500.
        LineReset(_lines, index, 180, 200);
        // LineReset switched every group off, so the bomb group is turned on again before it plays.
        this.bomb.SetActive(true);

        this.bombs[0].Play();   // 가장 큰 폭발 이펙트
        this.bombs[1].Play();    // 파티클

        Play(_lines, 180, 1500, 1.2f);
    }

    /// <summary>
    /// 무지개 폭탄
    /// </summary>
    public void ShowEffectRainbowBomb()
    {
        BombReset();

        this.bombs[2].Play();   // 가장 큰 폭발 이펙트
        this.bombs[3].Play();    // 파티클
    }

    public void ShowEffectRainbowX()
    {
        var _lines = new List<tk2dSlicedSprite>();
        _lines.Add(lines[2]);
        _lines.Add(lines[3]);

        // Uses colour index 4 and a shorter effect, reaching 300 long over 0.6 seconds.
        this.LineReset(_lines, 4, 60, 60);
        this.Play(_lines, 60, 300, 0.6f);
    }

    public void PlayHoneyLine(int dimension, bool isHorizontal, float duration = 0.5f)
    {
        ResetHoneyLine();

        // A horizontal line turns the spreader group by 90 degrees and uses the brush sprite. A
        // vertical one keeps it unrotated and uses the stick sprite.
        if (isHorizontal)
        {
            this.spreaderLine.transform.rotation = Quaternion.Euler(0, 0, 90);
            this.spreaderStick.spriteName = "img_spreaderbrush";
        }
        else
        {
            this.spreaderLine.transform.rotation = Quaternion.Euler(0, 0, 0);
            this.spreaderStick.spriteName = "img_spreaderstick";
        }

        // The start positions are captured so the OnComplete callback can put the stick and the
        // right edge back, leaving the layout unchanged for the next call.
        var stickPos = this.spreaderStick.gameObject.transform.localPosition;
        var rightPos = this.spreaderLines[2].gameObject.transform.localPosition;

        // The offsets scale with the requested length, so dimension 200 moves the right edge down
        // 4.1 units and the stick 4.4.
        var edgeDeltaY = 0.0205f * dimension;
        var stickDeltaY = 0.022f * dimension;

        this.seq = new Sequence(new SequenceParms()
            .OnComplete(() =>
            {
                this.spreaderStick.gameObject.transform.localPosition = stickPos;
                this.spreaderLines[2].gameObject.transform.localPosition = rightPos;
            }));

        this.seq.Insert(0f, HOTween.To(this.spreaderLines[2].gameObject.transform, duration, new TweenParms().Prop("localPosition", new Vector3(rightPos.x, rightPos.y - edgeDeltaY, rightPos.z))));
        this.seq.Insert(0f, HOTween.To(this.spreaderStick.gameObject.transform, duration, new TweenParms().Prop("localPosition", new Vector3(stickPos.x, stickPos.y - stickDeltaY, stickPos.z))));
        this.seq.Insert(0f, HOTween.To(this.spreaderLines[1], duration, new TweenParms().Prop("dimensions", new Vector2(60, dimension))));
        // The four fades start at half of duration, so the whole sequence lasts 1.5 times
        // duration, which is 0.75 seconds by default.
        this.seq.Insert(duration * 0.5f, HOTween.To(this.spreaderLines[0], duration, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));
        this.seq.Insert(duration * 0.5f, HOTween.To(this.spreaderLines[1], duration, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));
        this.seq.Insert(duration * 0.5f, HOTween.To(this.spreaderLines[2], duration, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));
        this.seq.Insert(duration * 0.5f, HOTween.To(this.spreaderStick, duration, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))));

        this.seq.Play();
    }
}
