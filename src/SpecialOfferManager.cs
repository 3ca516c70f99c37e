/*
 * Runs a booster gauge: it counts collected blocks of one colour, flies balls between the board
 * and the gauge, and turns chosen board cells into a special piece. Init must run first. It reads
 * the level's settings, fills the static receive-cell list and resets the counter.
 * SendSmallBubbleToOverayBoard flies a small ball from a cell to the gauge and redraws the bar
 * when it lands. SendSpecialOffer starts one coroutine per bubble. Each bubble picks a target cell
 * through NewBoosterGetCandidates, flies a large ball there and calls ResetPiece on landing. The
 * chosen cells are kept in specialofferBlockSelectPos, so later bubbles of the same send skip
 * them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using TMPro;

public class SpecialOfferManager : MonoBehaviour
{
    public PlayOverlayHandler _playOverlayHandler;

    public tk2dSlicedSprite progress;
    public tk2dSprite collectingTargetImg;
    public TextMeshPro howManyTarget;
    public tk2dSprite specialOfferImg;
    public TextMeshPro progressText;

    /// <summary>
    /// One Spine character per collect colour, indexed by selectCharicBoosterIndex; AniCharicName
    /// holds the matching animation-name prefix for each entry.
    /// </summary>
    public SkeletonAnimation[] BoosterCharicAnimator;
    public string[] AniCharicName;
    public int selectCharicBoosterIndex;

    /// <summary>
    /// Backing field for SO; both Start and Init assign it, so the last component to run either
    /// becomes the shared instance.
    /// </summary>
    private static SpecialOfferManager instance;
    private int specialListCnt;

    /// <summary>
    /// Colour index of the blocks being collected, taken from the level in Init; it is also the
    /// colour given to every special piece that SendSpecialOffer creates.
    /// </summary>
    public static int collectingColor
    {
        get;
        set;

    }

    /// <summary>
    /// Board cells that receive bubbles before any other cell. Null means the level defines none,
    /// and then the looping refill in NewBoosterGetCandidates is skipped too. Entries are removed
    /// as bubbles use them.
    /// </summary>
    public static List<Point> fixedTagetPositions
    {
        get;
        set;
    }

    /// <summary>
    /// Piece definition that each arriving bubble puts on its target cell; Init chooses it from the
    /// level's specialOfferBlock value.
    /// </summary>
    public PieceDefinition specialOfferBlock
    {
        get;
        set;
    }

    /// <summary>
    /// Stays -1 until Init sets it to 0; UpdateProgress draws it against the level target, and each
    /// arriving large bubble sets it back to 0.
    /// </summary>
    public int currentCollectingBlockNumberForSpecialOffer = -1;

    private int specialofferCnt = 1;
    /// <summary>
    /// Cells already chosen during the current SendSpecialOffer call; every candidate search skips
    /// them, so two bubbles never land on the same cell.
    /// </summary>
    public List< Board > specialofferBlockSelectPos = new List<Board>();
    /// <summary>
    /// Reused buffer for the fallback search; it is cleared at the start of each search.
    /// </summary>
    private List<Board> candidatsBlocks = new List<Board>();

    public static SpecialOfferManager SO
    {
        get { return SpecialOfferManager.instance; }
        set { SpecialOfferManager.instance = value; }
    }

    void Start()
    {
        instance = this;
        selectCharicBoosterIndex = 0;
    }

    /// <summary>
    /// StopAllCoroutines cancels any bubble flights or pending animation resets left from a
    /// previous run before the state is rebuilt.
    /// </summary>
    public void Init()
    {
        instance = this;

        StopAllCoroutines();

        selectCharicBoosterIndex = JMFUtils.GM.collectedBlockForSpecialOffer;
        BoosterCharicAnimator[selectCharicBoosterIndex].gameObject.SetActive(true);

        // Level values 0 to 4 each select a piece type and a matching bar sprite; any other value
        // falls back to the horizontal piece with the orange bar.
        switch (JMFUtils.GM.CurrentLevel.specialOfferBlock)
        {
            case 0:
                progress.spriteName = "obj_progress_inner_Red";
                specialOfferBlock = JMFUtils.GM.GetPieceType<HorizontalPiece>();
                break;
            case 1:
                progress.spriteName = "obj_progress_inner_Yellow";
                specialOfferBlock = JMFUtils.GM.GetPieceType<VerticalPiece>();
                break;
            case 2:
                progress.spriteName = "obj_progress_inner_Green";
                specialOfferBlock = JMFUtils.GM.GetPieceType<BombPiece>();
                break;
            case 3:
                progress.spriteName = "obj_progress_inner_Blue";
                specialOfferBlock = JMFUtils.GM.GetPieceType<XPiece>();
                break;
            case 4:
                progress.spriteName = "obj_progress_inner_Purple";
                specialOfferBlock = JMFUtils.GM.GetPieceType<TwotwoPiece>();
                break;
            default:
                progress.spriteName = "obj_progress_inner_Orang";
                specialOfferBlock = JMFUtils.GM.GetPieceType<HorizontalPiece>();
                break;
        }
       
        collectingColor = JMFUtils.GM.CurrentLevel.collectedBlockForSpecialOffer;
        String colorString = ((COLOR_TYPE)SpecialOfferManager.collectingColor).ToString().ToLower();
        collectingTargetImg.spriteName = "block_" + ((COLOR_TYPE)JMFUtils.GM.collectedBlockForSpecialOffer).ToString().ToLower();
        progressText.text = "0/" + JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer;
        currentCollectingBlockNumberForSpecialOffer = 0;
        SpecialOfferManager.fixedTagetPositions = new List< Point >();

        // The receive cells are a flat array of x,y pairs; for example {2,3,5,1} yields (2,3) and
        // (5,1). Pairs outside GameManager.Width and GameManager.Height are dropped without any
        // message.
        if (JMFUtils.GM.CurrentLevel.specialOfferReceiveCells != null && JMFUtils.GM.CurrentLevel.specialOfferReceiveCells.Length != 0)
        {
            for (int i = 0; i < JMFUtils.GM.CurrentLevel.specialOfferReceiveCells.Length; i += 2)
            {
                int x = JMFUtils.GM.CurrentLevel.specialOfferReceiveCells[i];
                int y = JMFUtils.GM.CurrentLevel.specialOfferReceiveCells[i + 1];

                if (-1 < x && x < GameManager.Width && -1 < y && y < GameManager.Height)
                {
                    SpecialOfferManager.fixedTagetPositions.Add(new Point(x, y));
                }
            }
        }
        else
        {
            SpecialOfferManager.fixedTagetPositions = null;
        }

        this.UpdateProgress();
    }

    /// <summary>
    /// Builds the Spine animation name from the character's prefix plus ani_name. With isActEndNor
    /// set, the character returns to its looping normal animation 1.5 seconds later.
    /// </summary>
    public void ChgAnimation(string ani_name, bool isloop, bool isActEndNor)
    {
        BoosterCharicAnimator[selectCharicBoosterIndex].AnimationName = AniCharicName[selectCharicBoosterIndex] + ani_name;
        BoosterCharicAnimator[selectCharicBoosterIndex].loop = isloop;
        if (isActEndNor) StartCoroutine(CoActionAfterNormalChg());
    }

    IEnumerator CoActionAfterNormalChg()
    {
        yield return new WaitForSeconds(1.5f);

        BoosterCharicAnimator[selectCharicBoosterIndex].AnimationName = AniCharicName[selectCharicBoosterIndex] + "_01normal";
        BoosterCharicAnimator[selectCharicBoosterIndex].loop = true;
        // Calling Update forces the new animation name to be applied right away instead of waiting
        // for the component's next frame.
        BoosterCharicAnimator[selectCharicBoosterIndex].Update();
    }


    /// <summary>
    /// The text is clamped at the target, but the raw counter is kept. With a target of 20, a count
    /// of 5 shows "5/20" and a bar 180*(5/20)=45 wide. A count of 25 shows "20/20" and the bar is
    /// clamped to the full 180.
    /// </summary>
    public void UpdateProgress()
    {
        if (JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer <= this.currentCollectingBlockNumberForSpecialOffer)
        {
            progressText.text = JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer + "/" + JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer;
        }
        else
        {
            progressText.text = currentCollectingBlockNumberForSpecialOffer + "/" + JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer;
        }

        float maxValue = JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer;
        float curValue = this.currentCollectingBlockNumberForSpecialOffer;

        float barWidth = 180f * (curValue / maxValue);
        barWidth = Mathf.Min(180.0f, barWidth);
        barWidth = Mathf.Max(0.0f, barWidth);

        if (barWidth < 10f)
        {
            progress.borderLeft = 0;
            progress.borderRight = 0;
        } 

        else
        {
            progress.borderLeft = 0.2f;
            progress.borderRight = 0.2f;
        }

        progress.borderLeft = 0;
        progress.borderRight = 0;

        // Only the width changes; the height stays fixed at 19.
        progress.dimensions = new Vector2(barWidth, 19);
    }

    /// <summary>
    /// Stores the bubble count for the callbacks and clears the cells chosen by the previous send.
    /// It then starts every bubble coroutine in the same call. Each coroutine does its own 0.5
    /// second wait before it picks a cell.
    /// </summary>
    public void SendSpecialOffer()
    {
        specialofferCnt = JMFUtils.GM.CurrentLevel.specialOfferBlockCreateCnt;
        specialofferBlockSelectPos.Clear();

        JMFUtils.GM.gameDayQuestData.Quest_UseBoostergaugeCount++;
		JMFUtils.GM.gameDayQuestData.Quest_UseBoostergaugeCount_Singular ++;

        for (int i = 0; i < specialofferCnt; i++)
            StartCoroutine(CoSendSpecialOffer(i));
    }
            
    /// <summary>
    /// Plays the happy animation, then picks the target cell and records it before any other work,
    /// so bubbles that search later exclude it. The ball prefab name depends on the colour, and the
    /// piece prefix is chosen by specialOfferBlock's type. Unknown types fall back to "v_".
    /// </summary>
    private IEnumerator CoSendSpecialOffer(int bubbleIndex)
    {
        BoosterCharicAnimator[selectCharicBoosterIndex].AnimationName = AniCharicName[selectCharicBoosterIndex] + "_03happy";

        // wait sel bubble pump
        yield return new WaitForSeconds(0.5f);

        Board board = NewBoosterGetCandidates(SpecialOfferManager.collectingColor, bubbleIndex);
        specialofferBlockSelectPos.Add(board);

        String colorString = ((COLOR_TYPE)SpecialOfferManager.collectingColor).ToString().ToLower();
        String OfferBlockName = string.Empty;

        if (specialOfferBlock is VerticalPiece)
        {
            OfferBlockName = "v_";
        }
        else if (specialOfferBlock is HorizontalPiece)
        {
            OfferBlockName = "h_";
        }
        else if (specialOfferBlock is XPiece)
        {
            OfferBlockName = "x_";
        }
        else if (specialOfferBlock is BombPiece)
        {
            OfferBlockName = "bomb_";
        }
        else if (specialOfferBlock is TwotwoPiece)
        {
            OfferBlockName = "twotwo_";
        }
        else
        {
            OfferBlockName = "v_";
        }

        OfferBlockName += colorString;

        // The piece's world position goes through the scene camera to screen space and back
        // through the overlay camera. This places the ball over the cell in the overlay's space; z
        // is pulled 10 closer so the ball draws in front.
        Vector3 targetScreenPos = Scene.SceneCamera.WorldToScreenPoint(board.Piece.GO.transform.position);
        Vector3 targetPos = _playOverlayHandler.cam.ScreenToWorldPoint (targetScreenPos);
        targetPos.z -= 10;

        Vector3 startPos = collectingTargetImg.gameObject.transform.position;
        startPos.z -= 10f;

        GameObject createEffectObj = BMPool.GetItem("Effect_Prefabs/BoosterFull", JMFUtils.GM.gameObject.transform );
        createEffectObj.transform.position = startPos;

		BMSoundHelper.Play("BoosterPop");

        GameObject effectObj = BMPool.GetItem("Effect_Prefabs/BoosterBallLarge_" + colorString, JMFUtils.GM.gameObject.transform );
        effectObj.transform.Find("bubble").gameObject.SetActive(true);
        effectObj.transform.position = startPos;

        BMSoundHelper.Play("BoosterWave");

        // Runs when the whole sequence ends. It shows the arrival burst and returns both effect
        // objects to the pool after 1 second. It resets the gauge counter and swaps the cell's
        // piece for the special piece in the collecting colour.
        Sequence seq = DOTween.Sequence().OnComplete(delegate()
        {
                BMSoundHelper.Play("BoosterArrive");
                StartCoroutine(ShowArriveEffect (true,targetPos));

                effectObj.transform.Find("bubble").gameObject.SetActive(false);
                StartCoroutine(Recycle(effectObj));
                StartCoroutine(Recycle(createEffectObj));

                this.currentCollectingBlockNumberForSpecialOffer = 0;

                board.ResetPiece(this.specialOfferBlock, SpecialOfferManager.collectingColor);

                // when last bubble arrived
                if (bubbleIndex == (specialofferCnt - 1))
                {
                    SpecialOfferPump.processing = false;
                    this.UpdateProgress();
                }
        });

        // Timeline: the move runs from 0 to 1.2 s. The ball grows to 3x from 0.4 to 0.75 s and
        // shrinks back from 0.95 to 1.2 s. So it is back at its original size as it reaches the
        // cell.
        Tween tween = effectObj.transform.DOMove(targetPos, 1.2f);
        tween.SetEase(Ease.InQuint);
        seq.Insert(0, tween);

        Vector3 originScale = effectObj.transform.localScale;
        Vector3 bigScale = originScale * 3.0f;

        tween = effectObj.transform.DOScale(bigScale, 0.35f);
        tween.SetEase(Ease.Linear);
        seq.Insert(0.4f, tween);

        tween = effectObj.transform.DOScale(originScale, 0.25f);
        tween.SetEase(Ease.Linear);
        seq.Insert(0.95f, tween);

        seq.Play();

        // The 1.5 second wait outlasts the 1.2 second flight, so the character returns to its
        // normal animation after the landing.
        yield return new WaitForSeconds(1.5f);

        BoosterCharicAnimator[selectCharicBoosterIndex].AnimationName = AniCharicName[selectCharicBoosterIndex] + "_01normal";
    }

    /// <summary>
    /// Picks the cell for bubble number bubbleIndex. Order tried: unused fixed receive cells,
    /// then for the first bubble only a same-colour cell next to a special piece, then any free
    /// same-colour cell, then any free normal cell.
    /// </summary>
    private Board NewBoosterGetCandidates( int _colorIndex , int bubbleIndex)
    {
        // First Check Postion Booster
        Debug.Log( "Looping :Cnt -" + (SpecialOfferManager.fixedTagetPositions != null ? SpecialOfferManager.fixedTagetPositions.Count : 0) + "specialListCnt :" + specialListCnt + "specialoffer.Count :" + specialofferBlockSelectPos.Count ); 
        specialListCnt++;

        // Fixed cells are tried in list order. A cell is taken only if it holds an uncovered
        // normal piece that no earlier bubble chose; a colour match is not required here.
        if (SpecialOfferManager.fixedTagetPositions != null && SpecialOfferManager.fixedTagetPositions.Count > 0)
        {
            foreach (Point position in SpecialOfferManager.fixedTagetPositions)
            {
                Board posibleBoard = JMFUtils.GM[position.x, position.y];

                // 중복체크
                if (specialofferBlockSelectPos.Contains(posibleBoard))
                    continue;

                if (posibleBoard.PD is NormalPiece && posibleBoard.PND.isFront == false)
                {
                    // The return right after Remove ends the foreach, so the list is never
                    // enumerated again after it changes.
                    SpecialOfferManager.fixedTagetPositions.Remove(position);
                    return posibleBoard;
                }

            }
        }

        // The refill runs only after this call's fixed-cell scan has found nothing, so the
        // refilled cells are used from the next call on. This call carries on with the colour
        // searches below.
        if (SpecialOfferManager.fixedTagetPositions != null && SpecialOfferManager.fixedTagetPositions.Count == 0 && JMFUtils.GM.CurrentLevel.specialOfferReceiveListLoop == true)
        {
            Debug.Log( "Looping :CreateOffer -" );
            // create next create position
            if (JMFUtils.GM.CurrentLevel.specialOfferReceiveCells != null && JMFUtils.GM.CurrentLevel.specialOfferReceiveCells.Length != 0)
            {
                for (int i = 0; i < JMFUtils.GM.CurrentLevel.specialOfferReceiveCells.Length; i += 2)
                {
                    int x = JMFUtils.GM.CurrentLevel.specialOfferReceiveCells[i];
                    int y = JMFUtils.GM.CurrentLevel.specialOfferReceiveCells[i + 1];

                    if (-1 < x && x < GameManager.Width && -1 < y && y < GameManager.Height)
                    {
                        SpecialOfferManager.fixedTagetPositions.Add(new Point(x, y));
                    }
                }
            }

            Debug.Log( "CreateOffer :Cnt -" + SpecialOfferManager.fixedTagetPositions.Count + "specialListCnt :" + specialListCnt  );

        }

        // add Priority candate block
        // first find block-by-block
        if (bubbleIndex == 0)
        {
            // Unlike GetCandidates, this list includes TWOTWO, so a cell next to a 2x2 piece also
            // counts as next to a special piece.
            List<PIECETYPE> specialPieceTypes = new List<PIECETYPE>()
            {
                PIECETYPE.HORIZONTAL,
                PIECETYPE.VERTICAL,
                PIECETYPE.BOMB,
                PIECETYPE.X,
                PIECETYPE.TWOTWO,
            };

            HashSet<Board> candidatesWithNormalPositiveColorIndex = new HashSet<Board>();

            foreach (Board board in JMFUtils.GM.Boards)
            {
                // 중복체크
                if (specialofferBlockSelectPos.Contains(board))
                    continue;

                // A cell qualifies if any of its four neighbours holds a special piece. The
                // else-if chain stops at the first match, and the HashSet adds each board at most
                // once.
                if (board.PD is NormalPiece && board.ColorIndex == _colorIndex && board.PND.isFront == false)
                {
                    if (board.Bottom != null && board.Bottom.Piece != null && specialPieceTypes.Contains(board.Bottom.Piece._myType))
                    {
                        candidatesWithNormalPositiveColorIndex.Add(board);
                    }
                    else if (board.Top != null && board.Top.Piece != null && specialPieceTypes.Contains(board.Top.Piece._myType))
                    {
                        candidatesWithNormalPositiveColorIndex.Add(board);
                    }
                    else if (board.Left != null && board.Left.Piece != null && specialPieceTypes.Contains(board.Left.Piece._myType))
                    {
                        candidatesWithNormalPositiveColorIndex.Add(board);
                    }
                    else if (board.Right != null && board.Right.Piece != null && specialPieceTypes.Contains(board.Right.Piece._myType))
                    {
                        candidatesWithNormalPositiveColorIndex.Add(board);
                    }
                }
            }

            if (candidatesWithNormalPositiveColorIndex.Count > 0)
            {
                List<Board> candidates = new List<Board>(candidatesWithNormalPositiveColorIndex);
                return candidates[UnityEngine.Random.Range(0, candidates.Count)];
            }
        }

        //후보블럭 없을때 모든 후보군에서 검색
        candidatsBlocks.Clear();

        // Fallback: every uncovered normal piece of the collecting colour that no bubble has
        // chosen yet.
        foreach (Board board in JMFUtils.GM.Boards)
        {
            if (board.PD is NormalPiece && board.ColorIndex == _colorIndex)
            {
                // 중복체크
                if (specialofferBlockSelectPos.Contains(board))
                    continue;

                // check front piece(boxes, stones)
                if ( board.PND.isFront == false )
                    candidatsBlocks.Add(board); 
                else
                    continue;

            }
            else
            {
                continue;
            }

        }

        // 모든 후보군에서도 검출 안될경우 (bonus&stone스테이지)
        if(candidatsBlocks.Count == 0)
        {
            // Second fallback when no piece of the colour is left: any uncovered normal piece that
            // has not been chosen, whatever its colour.
            foreach (Board board in JMFUtils.GM.Boards)
            {
                if (board.PD is NormalPiece && board.PND.isFront == false )
                {                    
                    // 중복체크
                    if (specialofferBlockSelectPos.Contains(board))
                        continue;
                    candidatsBlocks.Add(board);                   
                    continue;
                }
            }
        }

        // Throws if no uncovered normal piece is left that an earlier bubble did not take.
        int rndindex = UnityEngine.Random.Range(0, candidatsBlocks.Count);
        Board candiatePosition = candidatsBlocks[rndindex];

        //중복 확인
        for (int i = 0; i < specialofferBlockSelectPos.Count; i++)
        {
            if (specialofferBlockSelectPos[i] == candiatePosition)
            {
                candiatePosition = candidatsBlocks[UnityEngine.Random.Range(0, rndindex)];
            }
        }

        if (candiatePosition == null)
            candiatePosition = candidatsBlocks[UnityEngine.Random.Range(0, candidatsBlocks.Count)];

        Debug.Log("rndindex = : " + candidatsBlocks.Count); 

        return candiatePosition;
    }

    /// <summary>
    /// Same search order with no per-send exclusion list. A fixed receive cell wins, then a
    /// same-colour cell next to a horizontal, vertical, bomb or X piece. After that comes any
    /// uncovered same-colour normal piece, then any uncovered normal piece. There is no looping
    /// refill here.
    /// </summary>
    private Board GetCandidates(int _colorIndex)
    {
        if (SpecialOfferManager.fixedTagetPositions != null && SpecialOfferManager.fixedTagetPositions.Count > 0)
        {
            foreach (Point position in SpecialOfferManager.fixedTagetPositions)
            {
                Board board = JMFUtils.GM[position.x, position.y];
                if (board.PD is NormalPiece && board.PND.isFront == false)
                {
                    SpecialOfferManager.fixedTagetPositions.Remove(position);
                    return board;
                }
            }
        }

        // add Priority candate block
        // first find block-by-block
        List<PIECETYPE> specialPieceTypes = new List<PIECETYPE>()
        {
            PIECETYPE.HORIZONTAL,
            PIECETYPE.VERTICAL,
            PIECETYPE.BOMB,
            PIECETYPE.X
        };

        HashSet<Board> candidatesWithNormalPositiveColorIndex = new HashSet<Board>();
        foreach (Board board in JMFUtils.GM.Boards)
        {
            if (board.PD is NormalPiece && board.ColorIndex == _colorIndex && board.PND.isFront == false )
            {
                if (board.Bottom != null && board.Bottom.Piece != null && specialPieceTypes.Contains(board.Bottom.Piece._myType))
                {
                    candidatesWithNormalPositiveColorIndex.Add(board);
                }
                else if (board.Top != null && board.Top.Piece != null && specialPieceTypes.Contains(board.Top.Piece._myType))
                {
                    candidatesWithNormalPositiveColorIndex.Add(board);
                }
                else if (board.Left != null && board.Left.Piece != null && specialPieceTypes.Contains(board.Left.Piece._myType))
                {
                    candidatesWithNormalPositiveColorIndex.Add(board);
                }
                else if (board.Right != null && board.Right.Piece != null && specialPieceTypes.Contains(board.Right.Piece._myType))
                {
                    candidatesWithNormalPositiveColorIndex.Add(board);
                }
            }
        }

        if (candidatesWithNormalPositiveColorIndex.Count > 0)
        {
            List<Board> candidates = new List<Board>(candidatesWithNormalPositiveColorIndex);
            return candidates[UnityEngine.Random.Range(0, candidates.Count)];
        }

        List<Board> candidatsBlocks = new List<Board>();
        foreach (Board board in JMFUtils.GM.Boards)
        {
            if (board.PD is NormalPiece && board.ColorIndex == _colorIndex)
            {
                // check front piece(boxes, stones)
                if ( board.PND.isFront == false )
                    candidatsBlocks.Add(board); 
                else
                    continue;
            }
            else
            {
                continue;
            }
        }

        // If no uncovered normal piece exists at all, this list stays empty and the index lookup
        // below throws.
        if (candidatsBlocks.Count == 0)
        {
            foreach (Board board in JMFUtils.GM.Boards)
            {
                if (board.PD is NormalPiece && board.PND.isFront == false)
                {
                    candidatsBlocks.Add(board);
                }
                else
                {
                    continue;
                }
            }
        }

        int rndindex = UnityEngine.Random.Range(0, candidatsBlocks.Count);
        return candidatsBlocks[rndindex];
    }

    /// <summary>
    /// Flies a small ball from the board cell at _p to the gauge icon over 0.75 s with a sine-in
    /// ease. On arrival it redraws the bar from the counter's value at that moment and shows the
    /// small gain effect. It then fades the centre ball and returns the object to the pool after 1
    /// second.
    /// </summary>
    public void SendSmallBubbleToOverayBoard(Point _p, int _color)
    {
        Board board = JMFUtils.GM[_p.x, _p.y];
        Vector3 startScreenPos = Scene.SceneCamera.WorldToScreenPoint (board.Position);
        Vector3 startPos = _playOverlayHandler.cam.ScreenToWorldPoint (startScreenPos);
        startPos.z -= 10;

        Vector3 targetPos = collectingTargetImg.gameObject.transform.position;
        targetPos.z -= 10f;

        String colorString = ((COLOR_TYPE)_color).ToString().ToLower(); 

        GameObject effectObj = BMPool.GetItem("Effect_Prefabs/BoosterBallSmall_" + colorString, JMFUtils.GM.gameObject.transform );
        // Sets the centre ball back to opaque white at the start of each flight; the arrival
        // callback leaves it fully transparent.
        effectObj.transform.Find("CenterBall").GetComponent<SpriteRenderer>().color = Color.white;
        effectObj.transform.position = startPos;

        effectObj.transform.DOMove(targetPos, 0.75f).SetEase(Ease.InSine).OnComplete(() =>
            {
                this.UpdateProgress();

                StartCoroutine(ShowArriveEffect (false,targetPos));

                Color color = Color.white;
                color.a = 0;
                effectObj.transform.Find("CenterBall").GetComponent<SpriteRenderer>().color = color;

                StartCoroutine(Recycle(effectObj));

				BMSoundHelper.Play("BubbleCollect");
            });

        BMSoundHelper.Play("Bubblewave");

    }

    /// <summary>
    /// isBig selects the large arrival effect used for special-offer bubbles or the small gain
    /// effect used for collected blocks. Either effect goes back to the pool after 1 second.
    /// </summary>
    private IEnumerator ShowArriveEffect(bool isBig ,Vector3 _createPosition)
    {
        GameObject crashEffect;

        if (isBig)
        { 
            crashEffect = BMPool.GetItem("Effect_Prefabs/BoosterArrive");
        }
        else
        { 
            crashEffect = BMPool.GetItem("Effect_Prefabs/BoosterGain");
        }

        crashEffect.transform.position = _createPosition;

        yield return new WaitForSeconds(1f);
        BMPool.Abandon(crashEffect);
    }
    private IEnumerator Recycle(GameObject obj)
    {
        yield return new WaitForSeconds(1.0f);

        BMPool.Abandon(obj);
    }        
}
