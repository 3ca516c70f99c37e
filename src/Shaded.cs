/*
 * Shows a blocker whose image depends on its remaining life. It takes the glass set when the
 * current level has puzzle infos and the cocoa set otherwise, using life directly as the array
 * index.
 */
using UnityEngine;
using Facebook.MiniJSON;

public class Shaded : BMRecycler
{
    public SpriteRenderer sr;
    public Sprite[] glassSprites;
    public Sprite[] cocoaSprites;

    /// <summary>
    /// 체력에 따라 이미지를 변경한다.
    /// </summary>
    public void SetSprite(int life)
    {
        if (JMFUtils.GM.CurrentLevel.puzzleInfos != null) {
            PriveLio.Diagnostics.Debugger.Assert(life < this.glassSprites.Length, "Shaded life is error! LevelNumber : " + JMFUtils.GM.CurrentLevel.GlobalIndex);

            sr.sprite = this.glassSprites[life];
        }
        else {
            PriveLio.Diagnostics.Debugger.Assert(life < this.cocoaSprites.Length, "Shaded life is error! LevelNumber : " + JMFUtils.GM.CurrentLevel.GlobalIndex);
            sr.sprite = this.cocoaSprites[life];
        }
    }
}
