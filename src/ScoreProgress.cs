/*
 * Drives the score display from JMFRelay game events, subscribing while the object is enabled.
 * When a game starts it resets the text, the bar and the stars. As the score changes it grows the
 * bar up to 172 wide in proportion to the third star target. It lights the stars as they are
 * earned.
 */
using UnityEngine;
using PriveLio;

public class ScoreProgress : MonoBehaviour
{
    public TMPro.TextMeshPro scoreText;
    public tk2dSlicedSprite progressFg;

    public tk2dSprite[] stars;
    /// <summary>
    /// Remembers which stars have already played their particle burst and sound, so repeated star
    /// events celebrate each star only once per game.
    /// </summary>
    private bool[] isAchievedScores = new bool[3];

    private float boarder = 1f / 3f;

    void OnEnable()
    {
        JMFRelay.OnGameReady += OnGameReady;
        JMFRelay.OnGameStart += OnGameStart;
        JMFRelay.OnChangeScore += OnChangeScore;
        JMFRelay.OnAchieveStar += OnAchieveStar;
    }

    public void OnDisable()
    {
        JMFRelay.OnGameReady -= OnGameReady;
        JMFRelay.OnGameStart -= OnGameStart;
        JMFRelay.OnChangeScore -= OnChangeScore;
        JMFRelay.OnAchieveStar -= OnAchieveStar;
    }

    void OnGameReady()
    {

    }

    void OnGameStart()
    {
        scoreText.text = "0";
        isAchievedScores = new bool[3];

        progressFg.borderLeft = 0;
        progressFg.borderRight = 0;
        progressFg.dimensions = new Vector2(0, 19);

        for (int i = 0; i < stars.Length; i++) {
            stars[i].spriteName = "obj_star_progress_off";
        }
    }

    void OnChangeScore(long score)
    {
        scoreText.IncreaseNumberWithAnimation((int)score);

        // Bar width is the score's share of the highest target, so 5000 of 10000 gives 86. The
        // result is then clamped to the range 0 to 172.
        float x = 172 * (score * 1f / JMFUtils.GM.CurrentLevel.scoreToReach[2]);

        x = Mathf.Min(172, x);
        x = Mathf.Max(0, x);

        // Below 15 the left cap grows with the width, so x = 9 gives 0.2, and it reaches the
        // one-third border at 15. The right cap only appears from 30.
        if (x < 15) {
            progressFg.borderLeft = (x / 45f);
            progressFg.borderRight = 0f;
        }
        else if (x < 30) {
            progressFg.borderLeft = boarder;
            progressFg.borderRight = 0;
        }
        else {
            progressFg.borderLeft = boarder;
            progressFg.borderRight = boarder;
        }
        progressFg.dimensions = new Vector2(x, 19);
    }

    void OnAchieveStar(int achieveIndex)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // achieveIndex counts the earned stars, so 2 lights stars 0 and 1 and turns the rest
            // off.
            bool isHiOn = i < achieveIndex;
            stars[i].spriteName = isHiOn ? "obj_star_progress_on" : "obj_star_progress_off";

            if (isHiOn && !isAchievedScores[i])
            {
                stars[i].transform.GetComponentInChildren<ParticleSystem>().Play();
                isAchievedScores[i] = true;
                BMSoundHelper.Play("star_c");
            }
        }
    }
}
