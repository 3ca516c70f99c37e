/*
 * Shows one puzzle piece either as a static sprite or as a burst effect, chosen by its image type.
 * SetSpriteRenderer stores the type, turns both effects off, resets scales and sets the base
 * image. SetTransform then rotates, enlarges and offsets the sprite so that a multi-cell piece
 * covers its cells. TypeEffectActionPlay reads the stored ImgType, so SetSpriteRenderer must run
 * first. Depending on that type it either hides the sprite behind an effect or swaps in the
 * alternate texture from ChgSpriteTex.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class Puzzle : BMRecycler
{
    // 이미지 넣을 포인터
    public SpriteRenderer sprite;
    // 퍼즐 이미지
    public Sprite[] sprites;

    //타입에 따른 스프라이트 서택
    public Sprite[] ChgSpriteTex;


    //실재 퍼즐에 넣는 타입
    public PuzzleControl.IMAGE_TYPE ImgType;
    // 샤크 팝
    public GameObject PopSharkBomb_Eff;
    //샤크
    public GameObject PopShark_Eff;
    // 샤크 레인보우
    public GameObject PopSharkRainbow_Eff;



    //
    // 타입에 맞는 이펙트 재생 
    //
    public void TypeEffectActionPlay()
    {
        // ChgSpriteTex is indexed by the enum's integer value, so it needs an entry at every type
        // position that reaches this switch, including the default case.
        switch (ImgType)
        {

            // The 2x1, 2x2, 2x3 and BOMB2x1 pieces all hide the sprite and show the shark pop
            // effect dressed in this type's texture. They differ only in two ways: the 2x3 piece
            // is scaled up, and BOMB2x1 also turns the bomb effect off.
            case PuzzleControl.IMAGE_TYPE.PUZZLE2x1:
                sprite.gameObject.SetActive(false);
                PopShark_Eff.SetActive(true);
                PopShark_Eff.GetComponent<DefaultEffect>().ChageSpriteRenderEffect(ChgSpriteTex[(int)ImgType]);
                PopShark_Eff.GetComponent<DefaultEffect>().ShowEffect();

                break;
            case PuzzleControl.IMAGE_TYPE.PUZZLE2x2:
                sprite.gameObject.SetActive(false);
                PopShark_Eff.SetActive(true);
                PopShark_Eff.GetComponent<DefaultEffect>().ChageSpriteRenderEffect(ChgSpriteTex[(int)ImgType]);
                PopShark_Eff.GetComponent<DefaultEffect>().ShowEffect();

                break;
            case PuzzleControl.IMAGE_TYPE.PUZZLE2x3:
                sprite.gameObject.SetActive(false);
                PopShark_Eff.SetActive(true);
                // Scales the effect relative to the size that SetSpriteRenderer restores.
                PopShark_Eff.transform.localScale =  PopShark_Eff.transform.localScale * 2.3f;
                PopShark_Eff.GetComponent<DefaultEffect>().ChageSpriteRenderEffect(ChgSpriteTex[(int)ImgType]);
                PopShark_Eff.GetComponent<DefaultEffect>().ShowEffect();
                break;


            case PuzzleControl.IMAGE_TYPE.PUZZLE_BOMB2x1:
                sprite.gameObject.SetActive(false);
                PopSharkBomb_Eff.SetActive(false);
                PopShark_Eff.SetActive(true);
                PopShark_Eff.GetComponent<DefaultEffect>().ChageSpriteRenderEffect(ChgSpriteTex[(int)ImgType]);
                PopShark_Eff.GetComponent<DefaultEffect>().ShowEffect();

                break;
            // BOMB2x2 is the only type that uses the separate bomb effect instead of the shark pop
            // effect.
            case PuzzleControl.IMAGE_TYPE.PUZZLE_BOMB2x2:
                sprite.gameObject.SetActive(false);
                PopSharkBomb_Eff.SetActive(true);
                PopSharkBomb_Eff.GetComponent<DefaultEffect>().ChageSpriteRenderEffect(ChgSpriteTex[(int)ImgType]);
                PopSharkBomb_Eff.GetComponent<DefaultEffect>().ShowEffect();
                break;

                //아틀라스에 넣을수 없음 이펙트가 8개
            case PuzzleControl.IMAGE_TYPE.PUZZLE_RAINBOW2x1:
                // The rainbow piece changes nothing here, so the sprite and effects stay as they
                // were.
                break;
            default:
                {

                    sprite.gameObject.SetActive(true);

                    PopShark_Eff.SetActive(false);
                    // This reads the quaternion's z component, which is nonzero for the 90, 180
                    // and 270 degree turns SetTransform applies. The reset drops that turn so the
                    // replacement texture is drawn upright.
                    if (sprite.transform.localRotation.z != 0)
                    {
                        sprite.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    }
                    sprite.sprite = ChgSpriteTex[(int)ImgType];

                }


                break;

        }
    }

    /// <summary>
    /// Plays the same type effect as TypeEffectActionPlay and adds nothing.
    /// </summary>
    public void MissionTopActionRot()
    {
        TypeEffectActionPlay();
    }



    /// <summary>
    /// Restores the plain sprite look: both burst effects off and the scale back to one, undoing
    /// the enlargement from SetTransform and the pop effect's from TypeEffectActionPlay.
    /// </summary>
    public void SetSpriteRenderer(PuzzleControl.Info info)
    {
        PopSharkBomb_Eff.SetActive(false);
        PopShark_Eff.SetActive(false);
        sprite.gameObject.SetActive(true);

        ImgType = info.ImageType;

        sprite.sprite = sprites[(int)info.ImageType];

        sprite.transform.localScale = Vector3.one;
        PopShark_Eff.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Positions the sprite of a piece that spans several cells. Each multi-cell type gets a scale
    /// and an offset from the cell centre. For 90 or 270 degree turns the offset is rotated to
    /// (-deltaY, -deltaX), so a PUZZLE2x1 at 90 ends at (0, -0.72) instead of (0.72, 0). Types
    /// outside the switch keep a zero offset and the scale of one that SetSpriteRenderer left.
    /// </summary>
    public void SetTransform(PuzzleControl.Info info)
    {
        sprite.transform.localRotation = Quaternion.Euler(0, 0, info.Rotate);

        // 회전시키면, 스프라이트의 위치 이동
        float deltaX = 0f;
        float deltaY = 0f;


        switch (info.ImageType)
        {
            case PuzzleControl.IMAGE_TYPE.PUZZLE2x1:
                deltaX = 0.72f;
                deltaY = 0f;
                sprite.transform.localScale = new Vector3(2f, 2f, 1f);
                break;
            case PuzzleControl.IMAGE_TYPE.PUZZLE2x2:
                deltaX = 0.72f;
                deltaY = -0.72f;
                sprite.transform.localScale = new Vector3(2f, 2f, 1f);
                break;
            case PuzzleControl.IMAGE_TYPE.PUZZLE2x3:
                deltaX = 1.1f;
                deltaY = -2.2f;              
                sprite.transform.localScale = new Vector3(3f, 3f, 1f);
                break;

            case PuzzleControl.IMAGE_TYPE.PUZZLE_BOMB2x1:
                deltaX = 0.72f;
                deltaY = 0f;
                sprite.transform.localScale = new Vector3(2f, 2f, 1f);
                break;
            case PuzzleControl.IMAGE_TYPE.PUZZLE_BOMB2x2:
                deltaX = 0.72f;
                deltaY = -0.72f;
             
                sprite.transform.localScale = new Vector3(2f, 2f, 1f);
                break;
            case PuzzleControl.IMAGE_TYPE.PUZZLE_RAINBOW2x1:
                deltaX = 0.72f;
                deltaY = 0f;
                sprite.transform.localScale = new Vector3(2f, 2f, 1f);
                break;
        }

        // Any other angle, including 0 and 180, uses the unswapped offset.
        if (info.Rotate == 270 || info.Rotate == 90)
            sprite.transform.localPosition = new Vector3(-deltaY, -deltaX, 0);
        else
            sprite.transform.localPosition = new Vector3(deltaX, deltaY, 0);
    }
   
 
    /// <summary>
    /// Pulses the whole piece to 1.12 times its current scale and back without end (Loops(-1) with
    /// Yoyo), while local_ShakeRot wobbles it.
    /// </summary>
    void ActionPlay()
    {
        TweenParms param = new TweenParms()
                    .Prop("localScale", transform.localScale * 1.12f)
                    .Loops(-1, LoopType.Yoyo);
        HOTween.To(transform, 1f, param);

        this.local_ShakeRot(this.gameObject, 1, 5, param);
    }
    public void local_ShakeRot(GameObject go, float dur, float angle,TweenParms temptp)
    {   
       // Tweens this object's own rotation to angle degrees about z over 0.6 seconds, going back
       // and forth without end.
       TweenParms param1 = new TweenParms().Prop("localRotation", new PlugQuaternion(new Vector3(0f, 0f, angle), false)).Loops(-1, LoopType.Yoyo);
       HOTween.To(this.transform, 0.6f, param1);
    }




}
