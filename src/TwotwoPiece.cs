/*
 * Turns a matched 2x2 square of same-coloured pieces into a special piece that, when fired, sends
 * a pooled effect on a two-phase tween to a chosen board and hits it. Match checks the link counts
 * and resets the square's board to this piece. PerformPower and PerformCombinationPower launch the
 * flight through DestoryTwoTwo. GetDestroyTarget picks the board from two static candidate lists,
 * which SetMissionCandidates rebuilds from uncleared missions when both run dry. comboType is set
 * by a combination and read when a flight lands, then reset to NONE, and
 * GameManager.howManyFlyingTwotwo counts flights still in the air.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class TwotwoPiece : PieceDefinition
{
    #region variables
    /// <summary>
    /// Set by PerformCombinationPower from the partner special and read inside the landing
    /// callback, so it takes effect on whichever flight lands next; that callback resets it to
    /// NONE.
    /// </summary>
    public Combination_type comboType = Combination_type.NONE;
    public enum Combination_type
    {
        NONE,
        H_,
        V_,
        X_,
        BOMB_,
        TWOTWO_,
    }
    public enum Twotwo_type
    {
        NORMAL,
        DOUBLE_BURST
    }
    /// <summary>
    /// DOUBLE_BURST makes PerformPower launch two flights instead of one; OnPieceCreate resets it
    /// to NORMAL.
    /// </summary>
    public Twotwo_type twotwoType = Twotwo_type.NORMAL;
    /// <summary>
    /// Static, so every instance draws from and removes from the same pools. The lists persist
    /// between flights until SetMissionCandidates replaces them with new lists.
    /// </summary>
    public static List<Board> candidateBlocks = new List<Board>();
    /// <summary>
    /// Normal pieces not in candidateBlocks, used only when candidateBlocks is empty; rebuilt by
    /// SetNotMissionBlockCandidates.
    /// </summary>
    public static List<Board> candidateNormalBlocks = new List<Board>();

    #endregion
    /// <summary>
    /// Board columns, checked at row 0, that the postfix C, level 31 branch of GetDestroyTarget
    /// visits in this order; indexed by the same position as GM.isChkBrokeShadeBlock.
    /// </summary>
    int[] OnlyLevelDestroyPosArray = new int[4] { 0, 8, 2, 6 };

    /// <summary>
    /// Resets both type fields, since the same definition object is reused for each created piece.
    /// </summary>
    protected override void OnPieceCreate(GamePiece gp)
    {
        // The creation sound plays only while the game is in PLAY state, so pieces created in
        // other states stay silent.
        if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY)
        {
            BMSoundHelper.Play("4m");
        }
        comboType = Combination_type.NONE;
        twotwoType = Twotwo_type.NORMAL;
        // The idle animation is chosen by the lower-cased name of the piece's COLOR_TYPE.
        gp.GO.GetComponent<Block>().StartTwotwoIdleAnimation(((COLOR_TYPE)gp.ColorIndex).ToString().ToLower());
        Vector3 colliderSize = gp.GO.GetComponent<BoxCollider>().size;
        // Only the collider's depth is changed; its width and height keep their prefab values.
        colliderSize.z = 0.2f;
        gp.GO.GetComponent<BoxCollider>().size = colliderSize;
    }

    public override void PerformPower(GamePiece gp)
    {
        // The first flight always launches; a second one follows only when the owner's definition
        // is marked DOUBLE_BURST, each picking its own target.
        DestoryTwoTwo(gp);
        TwotwoPiece piece = gp.Owner.PD as TwotwoPiece;
        if (piece.twotwoType == Twotwo_type.DOUBLE_BURST)
        {
            DestoryTwoTwo(gp);
        }
    }
    /// <summary>
    /// Builds one flight: a scatter phase from the piece to a random nearby point, a pause of
    /// stayTime, then a phase to the target, which is hit or crushed by comboType when the sequence
    /// completes. The counter is raised first and lowered either on completion or when no target is
    /// found.
    /// </summary>
    private void DestoryTwoTwo(GamePiece gp)
    {
        GameManager.howManyFlyingTwotwo++;

        // Both phase timings are drawn at random from the controller's min/max ranges, so every
        // flight differs.
        float time1 = Random.Range(TwotwoSpeedController.Me.fromStart2NextPos_Min, TwotwoSpeedController.Me.fromStart2NextPos_Max);
        float time2 = Random.Range(TwotwoSpeedController.Me.fromNextPosToTarget_Min, TwotwoSpeedController.Me.fromNextPosToTarget_Max);
        float length = time1 + TwotwoSpeedController.Me.stayTime + time2;

        GameObject effect = EffectManager.ins.GetTwoTwoEffect(gp.Position, gp.ColorIndex, comboType.ToString().ToLower());

        Sequence sequence = DOTween.Sequence();

        Vector3 endPos = effect.transform.position;
        // The integer Random.Range overload returns -2 to 1, so the vertical offset is a whole
        // number while the horizontal offset is any float from -2 to 2.
        endPos.y += Random.Range(-2, 2);
        endPos.x += Random.Range(-2f, 2f);
        // Fixed depth of -50 keeps the effect drawn in front of the board during the scatter
        // phase.
        endPos.z = -50;

        Tween tweenPos = effect.gameObject.transform.DOMove(endPos, time1);
        tweenPos.SetEase(TwotwoSpeedController.Me.easeFromStart2NextPos);
        tweenPos.SetSpeedBased();
        // The scatter move and the grow-to-full-size scale both start at time 0 of the sequence.
        sequence.Insert(0, tweenPos);

        Tween tweenScale = effect.gameObject.transform.DOScale(Vector3.one*1, time1);
        sequence.Insert(0, tweenScale);


        // A shaded board under the firing piece is hit with a 0.3 delay before any target is
        // chosen, so this happens even when no target is found.
        if (gp.Owner.IsShaded())
        {
            gp.Owner.Hit(0.3f);
        }


        Board _target = GetDestroyTarget();

        // With no target the flight ends here: the counter goes back down and the match pump is
        // reset.
        if (_target == null)
        {
            GameManager.howManyFlyingTwotwo--;
            GM.matchPump.ResetPump();
            return;
        }

        Vector3 pos = _target.Position;
        // Moving the end point 5 units toward the camera keeps the effect in front of the target
        // board.
        pos.z -= 5;

        tweenPos = effect.gameObject.transform.DOMove(pos, time2);
        tweenPos.SetSpeedBased();
        tweenPos.SetEase(TwotwoSpeedController.Me.easeFromNextPos2Target);
        // The second phase starts at time1 + stayTime, leaving the effect at its scatter point for
        // stayTime. Example: time1 0.4 and stayTime 0.2 start it at 0.6.
        sequence.Insert(time1 + TwotwoSpeedController.Me.stayTime, tweenPos);

        // While travelling to the target the effect shrinks to half size.
        tweenScale = effect.gameObject.transform.DOScale(Vector3.one /2 , time2);
        sequence.Insert(time1 + TwotwoSpeedController.Me.stayTime, tweenScale);

        // Runs on landing. comboType is read at this moment, not at launch, so a combination set
        // while the effect is flying changes what this landing does.
        sequence.OnComplete(() =>
        {
            BMSoundHelper.Play("bounce");
            GameManager.howManyFlyingTwotwo--;

            if (comboType == Combination_type.NONE)
            {
                // A plain flight hits only the target board, with no delay and an empty callback.
                _target.Hit(0, this, () => { });
            }
            else
            {
                // A temporary Board at the target's point and position serves as the origin for
                // the direction queries and supplies the point type and colour passed to each hit.
                Board bd = new Board(GM, _target.PT, _target.Position);
                Vector3 _effectPos = _target.Position;
                _effectPos.z = -50;

                switch (comboType)
                {
                    case Combination_type.H_:
                        EffectManager.ins.ShowHorizontalLineEffect(_effectPos, bd.ColorIndex);
                        // The target is placed at the head of the left list only, so it is hit
                        // once. Both lists share the same stagger, so the two halves spread out
                        // from the middle together.
                        List<Board> horizontalListLeft = new List<Board>() { _target };
                        horizontalListLeft.AddRange(bd.GetBoardsInDirection(JMF_DIRECTION.LEFT));
                        List<Board> horizontalListRight = bd.GetBoardsInDirection(JMF_DIRECTION.RIGHT);
                        DestroyBySequencial4LineBreaker(horizontalListLeft, bd);
                        DestroyBySequencial4LineBreaker(horizontalListRight, bd);

                        BMSoundHelper.Play("line");
                        break;
                    case Combination_type.V_:
                        // Unlike the other cases, the temporary board's piece is reset to a
                        // VerticalPiece in the twotwo's colour before the effect and the hits.
                        bd.ResetPiece(GM.GetPieceType<VerticalPiece>(), gp.ColorIndex);
                        EffectManager.ins.ShowVerticalLineEffect(_effectPos, bd.ColorIndex);

                        List<Board> verticalListUp = new List<Board>() { _target };
                        verticalListUp.AddRange(bd.GetBoardsInDirection(JMF_DIRECTION.UP));
                        List<Board> verticalListDown = bd.GetBoardsInDirection(JMF_DIRECTION.DOWN);
                        DestroyBySequencial4LineBreaker(verticalListUp, bd);
                        DestroyBySequencial4LineBreaker(verticalListDown, bd);

                        BMSoundHelper.Play("line");
                        break;
                    case Combination_type.X_:
                        EffectManager.ins.ShowXLineEffect(_effectPos, bd.ColorIndex);
                        
                        // The target heads only the up-right list; the other three diagonals start
                        // one cell away from it.
                        List<Board> XListUpRight = new List<Board>() { _target };
                        XListUpRight.AddRange(bd.GetBoardsInDirection(JMF_DIRECTION.UPRIGHT));
                        List<Board> XListUpLeft = bd.GetBoardsInDirection(JMF_DIRECTION.UPLEFT);
                        List<Board> XListDownLeft = bd.GetBoardsInDirection(JMF_DIRECTION.DOWNLEFT);
                        List<Board> XListDownRight = bd.GetBoardsInDirection(JMF_DIRECTION.DOWNRIGHT);
                        DestroyBySequencial4XBreakerNBomb(XListUpRight,startDelay, 0, 0, bd);
                        DestroyBySequencial4XBreakerNBomb(XListUpLeft, startDelay, 0, 0, bd);
                        DestroyBySequencial4XBreakerNBomb(XListDownLeft, startDelay, 0, 0, bd);
                        DestroyBySequencial4XBreakerNBomb(XListDownRight, startDelay, 0, 0, bd);
                        BMSoundHelper.Play("line");
                        break;
                    case Combination_type.BOMB_:
                        EffectManager.ins.CrushBomb(_effectPos);

                        List<Board> bombListUp = new List<Board>() { _target };
                        bombListUp.AddRange(bd.GetRhombusBoardsFromDistance(2));
                        // ignoreCount 1 skips index 0, which is _target itself, so only the cells
                        // within rhombus distance 2 around it are hit.
                        DestroyBySequencial4XBreakerNBomb(bombListUp, startDelay, 0, 1, bd);
                        BMSoundHelper.Play("bomb");
                        break;
                    case Combination_type.TWOTWO_:
                        // A twotwo-with-twotwo pairing does nothing on landing; that pairing
                        // launches its extra flight in PerformCombinationPower.
                        break;
                }
            }

            // The effect goes back to the pool before comboType is reset, whichever case ran.
            BMPool.Abandon(effect);
            comboType = Combination_type.NONE;
        });

        
        sequence.Play();

        BMSoundHelper.Play("twotwo");
    }

    /// <summary>
    /// Hits each board with a delay that grows with its index: index 0 at 0.1s, index 1 at 0.15s,
    /// index 4 at 0.3s, so a line spreads outward from its first element.
    /// </summary>
    public void DestroyBySequencial4LineBreaker(List<Board> boards, Board bd)
    {
        for (int i = 0; i < boards.Count; i++)
        {
            boards[i].Hit(0.1f + 0.05f * i, this, bd.PT, bd.ColorIndex);
        }
    }

    /// <summary>
    /// Skips the first ignoreCount boards and hits the rest with one fixed 0.4 delay, so every cell
    /// is hit at the same time whatever _startDelay and _sequenceDelay are passed.
    /// </summary>
    public void DestroyBySequencial4XBreakerNBomb(List<Board> boards, float _startDelay, float _sequenceDelay, int ignoreCount, Board bd)
    {
        for (int i = 0; i < boards.Count; i++)
        {
            if (i < ignoreCount)
            {
                continue;
            }
            // Clears the flag on bomb pieces that PerformCombinationPower may have set on a
            // combined bomb.
            if (boards[i].PD is BombPiece) ((boards[i].PD as BombPiece)).doNotShowEffect = false;
            _startDelay = 0.4f;
            boards[i].Hit(_startDelay, this, bd.PT, bd.ColorIndex);
        }
    }

    /// <summary>
    /// Records the partner's kind in comboType and sets its doNotShowEffect flag, so the next
    /// landing applies the matching area effect. A twotwo partner instead launches an extra flight
    /// at once and leaves comboType unchanged. Both boards are then hit, and startDelay is returned
    /// to the caller.
    /// </summary>
    public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
    {
        if (other.PD is HorizontalPiece)
        {
            comboType = Combination_type.H_;
            ((other.PD as HorizontalPiece)).doNotShowEffect = true;
        }
        else if (other.PD is VerticalPiece)
        {
            comboType = Combination_type.V_;
            ((other.PD as VerticalPiece)).doNotShowEffect = true;
        }
        else if (other.PD is XPiece)
        {
            comboType = Combination_type.X_;
            ((other.PD as XPiece)).doNotShowEffect = true;
        }
        else if (other.PD is BombPiece)
        {
            comboType = Combination_type.BOMB_;
            ((other.PD as BombPiece)).doNotShowEffect = true;
        }
        else if (other.PD is TwotwoPiece)
        {
            DestoryTwoTwo(gp);
        }

        other.Owner.Hit();
        gp.Owner.Hit();

        return startDelay;
    }
    /// <summary>
    /// Any line, bomb, X or twotwo partner can be combined; other pieces cannot, and gp is not
    /// looked at.
    /// </summary>
    public override bool IsCombinable(GamePiece gp, GamePiece other)
    {
        if (other.PD is HorizontalPiece)
        {
            return true;
        }
        else if (other.PD is VerticalPiece)
        {
            return true;
        }
        else if (other.PD is BombPiece)
        {
            return true;
        }
        else if (other.PD is XPiece)
        {
            return true;
        }
        else if (other.PD is TwotwoPiece)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Accepts only a plain 2x2 square: any run of 3 or more in a row or column rejects, as does a
    /// cross with 2 or more on both axes, as does a square group of fewer than 4. Example: linkX 2,
    /// linkY 1 and linkSquare 4 passes; linkX 2 and linkY 2 does not.
    /// </summary>
    public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, List<Board> linkSquare, out int score)
    {
        if (linkX.Count >= 3 || linkY.Count >= 3)
        {
            score = 0;
            return false;
        }

        if (linkX.Count >= 2 && linkY.Count >= 2)
        {
            score = 0;
            return false;
        }

        if (linkSquare.Count < 4)
        {
            score = 0;
            return false;
        }
        //_bd is for mystery
        Board _bd = bd;
        // A lambda cannot capture a ref parameter, so the board, its old definition and its colour
        // are copied to locals before the callback is built.
        PieceDefinition _pd = bd.PD;
        int _ColorIndex = bd.ColorIndex;
        // The score is createScore plus whatever the hit on the board returns.
        score = createScore;
        score += bd.Hit(true, true, () =>
        {
            // When the matched piece was a mystery piece the board is not reset to a twotwo, but
            // the creation effect still plays.
            if (!(_pd is MysteryPiece))
                _bd.ResetPiece(this, _ColorIndex);

            CallEffect(_bd);
        });
        return true;
    }
    void CallEffect(Board bd)
    {
        Vector3 posTwotwoEffect = new Vector3();

        posTwotwoEffect = bd.Position;
        // 10 units toward the camera so the creation effect draws in front of the board.
        posTwotwoEffect.z -= 10;
        EffectManager.ins.ShowLinkEffect(bd.Piece.GO, posTwotwoEffect, "MakeTwoTwo");

        Debug.Log("TwoTwo_Eff");

    }


    /// <summary>
    /// Each destruction, by match or otherwise, adds one to the daily quest count, and destroyScore
    /// is returned unchanged.
    /// </summary>
    protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
    {
        int _score = destroyScore;

        // Quest 일일 만들기 - 파일럿피쉬 터지면 Quest 카운트 증가
        JMFUtils.GM.gameDayQuestData.Quest_UsePilotfishCount++;

        return _score;
    }

    /// <summary>
    /// Picks a landing board in priority order: a fixed board on special levels, then a random
    /// mission candidate, then a random normal piece, then both pools rebuilt and tried once more.
    /// Candidates are removed as used, except mission candidates on boss levels, which stay and can
    /// be hit again.
    /// </summary>
    Board GetDestroyTarget()
    {
        // If no branch below assigns a target, null is returned and the piece fires at nothing.
        Board _target = null;
        int targetLevel = 11;
        if(DataContainer<Data.Root>.GetPostfix() != "B")
        {
            targetLevel = 11;
        }
        else
        {
            targetLevel = 11;
        }

        // The fixed-target branch fires once per game: it aims at the board at (4,4) and sets
        // isChkTwotwoPlay so later flights use the candidate pools.
        if(GM.CurrentLevel.GlobalIndex == targetLevel && GM.isChkTwotwoPlay == false)
        {
            int _index = 0;

            foreach(Board board in GM.Boards)
            {

                if (board.X == 4 && board.Y == 4)
                {
                    _target = board;
                    GM.isChkTwotwoPlay = true;

                    break;
                }
                _index++;
            }
        }
        else if(DataContainer<Data.Root>.GetPostfix() == "C" &&  GM.CurrentLevel.GlobalIndex == 31)
        {
            bool isOnlyOneLevelDestroyTarget = false;
            int _chkOnlyDestroyCount = 0;
            int _chkOnlyDestroyIndex = 0;

            // Finds the first of the four shade flags not yet set. Example: flags true, false,
            // false, false give a count of 1 and index 1, which maps to column 8.
            for (int i = 0; i < 4; i++)
            {
                if (GM.isChkBrokeShadeBlock[i])
                {
                    _chkOnlyDestroyCount++;
                    continue;
                }

                _chkOnlyDestroyIndex = i;
                break;
            }
            // A count of 4 means every listed column is done, so the code falls through to the
            // candidate pools.
            if (_chkOnlyDestroyCount < 4)
            {
                
                foreach (Board board in GM.Boards)
                {
                    int targetColumn = OnlyLevelDestroyPosArray[_chkOnlyDestroyIndex];
                    if (board.X == targetColumn && board.Y == 0)
                    {
                        // A shaded board in the current column becomes the target and its flag is
                        // set, so the next flight moves on to the next column.
                        if (board.IsShaded())
                        {
                            _target = board;
                            GM.isChkBrokeShadeBlock[_chkOnlyDestroyIndex] = true;
                            isOnlyOneLevelDestroyTarget = true;
                            break;
                        }
                        else
                        {

                            // A column whose row-0 board is no longer shaded is marked done and
                            // the search moves on to the next unset flag within the same pass over
                            // the boards.
                            GM.isChkBrokeShadeBlock[_chkOnlyDestroyIndex] = true;
                            for (int i = 0; i < 4; i++)
                            {
                                if (GM.isChkBrokeShadeBlock[i])
                                {
                                    _chkOnlyDestroyCount++;
                                    continue;
                                }

                                _chkOnlyDestroyIndex = i;
                                break;
                            }
                        }
                    }
                }
            }

            // When no scripted column was picked, this level uses the same pool order as every
            // other level.
            if (isOnlyOneLevelDestroyTarget == false)
            {
                if (candidateBlocks.Count > 0)
                {
                    _target = candidateBlocks[Random.Range(0, candidateBlocks.Count)];

                    // On boss levels the chosen mission candidate stays in the pool, so later
                    // flights can pick the same board again.
                    if (GM.CurrentLevel.isBossGame == false)
                    {
                        candidateBlocks.Remove(_target);
                    }

                    return _target;
                }
                else
                {
                    if (candidateNormalBlocks.Count > 0)
                    {
                        _target = candidateNormalBlocks[Random.Range(0, candidateNormalBlocks.Count)];
                        candidateNormalBlocks.Remove(_target);

                        return _target;
                    }
                    else
                    {
                        // Both pools are empty, so they are rebuilt from the current board and
                        // tried once; if that still finds nothing, null is returned.
                        SetMissionCandidates();
                        if (candidateBlocks.Count > 0)
                        {
                            _target = candidateBlocks[Random.Range(0, candidateBlocks.Count)];
                            if (GM.CurrentLevel.isBossGame == false)
                            {
                                candidateBlocks.Remove(_target);
                            }

                            return _target;
                        }
                        else
                        {
                            if (candidateNormalBlocks.Count > 0)
                            {
                                _target = candidateNormalBlocks[Random.Range(0, candidateNormalBlocks.Count)];
                                candidateNormalBlocks.Remove(_target);

                                return _target;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Default path for all other levels, in the same order as the branch above.
            if (candidateBlocks.Count > 0)
            {
                _target = candidateBlocks[Random.Range(0, candidateBlocks.Count)];

                if (GM.CurrentLevel.isBossGame == false)
                {
                    candidateBlocks.Remove(_target);
                }

                return _target;
            }
            else
            {
                if (candidateNormalBlocks.Count > 0)
                {
                    _target = candidateNormalBlocks[Random.Range(0, candidateNormalBlocks.Count)];
                    candidateNormalBlocks.Remove(_target);

                    return _target;
                }
                else
                {
                    SetMissionCandidates();
                    if (candidateBlocks.Count > 0)
                    {
                        _target = candidateBlocks[Random.Range(0, candidateBlocks.Count)];
                        if (GM.CurrentLevel.isBossGame == false)
                        {
                            candidateBlocks.Remove(_target);
                        }

                        return _target;
                    }
                    else
                    {
                        if (candidateNormalBlocks.Count > 0)
                        {
                            _target = candidateNormalBlocks[Random.Range(0, candidateNormalBlocks.Count)];
                            candidateNormalBlocks.Remove(_target);

                            return _target;
                        }
                    }
                }
            }
        }

        return _target;
    }

    /// <summary>
    /// Collects boards for each uncleared mission by piece or panel type, or by board state for
    /// gold, shade and puzzle missions. If several conditions could fit a mission, only the first
    /// branch that matches adds boards, and isNormalBlock is checked only after the collectible
    /// types. Collectible missions are handled after the loop, and the result is deduplicated into
    /// candidateBlocks before the normal pool is rebuilt.
    /// </summary>
    void SetMissionCandidates()
    {
        List<Board> candidateList = new List<Board>();
        List<Board> candidateCollectList = new List<Board>();

        foreach (MissionInfo missionInfo in Mission.missionInfoList)
        {
            if (missionInfo.isCleared)
                continue;

            if (missionInfo.missionType == MISSION_TYPE.INCREASER_HOLDER)
            {
                candidateList.AddRange(GM.GetBoards<SpiralSnowPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.MULTI_BLOCKER)
            {
                candidateList.AddRange(GM.GetBoards<Jollyfish2Piece>());
                candidateList.AddRange(GM.GetBoards<JollyfishPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.DEFAULT_BLOCKER)
            {
                candidateList.AddRange(GM.GetBoards<SpiralSnowPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.CHANGER_TO_NORMALBLOCK)
            {
                candidateList.AddRange(GM.GetBoards<SugarCookiePiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.BOSS)
            {
                candidateList.AddRange(GM.GetBoards<Boss4Piece>());
                candidateList.AddRange(GM.GetBoards<Boss1Panel>());
                candidateList.AddRange(GM.GetBoards<Boss2Panel>());
                candidateList.AddRange(GM.GetBoards<Boss3Panel>());
                candidateList.AddRange(GM.GetBoards<Boss4Panel>());
                candidateList.AddRange(GM.GetBoards<Boss5Panel>());
                candidateList.AddRange(GM.GetBoards<Boss6Panel>());
                candidateList.AddRange(GM.GetBoards<CavePanel>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.BIG_BURST_BLOCKER)
            {
                candidateList.AddRange(GM.GetBoards<BurstCakePanelA>());
                candidateList.AddRange(GM.GetBoards<BurstCakePanelB>());
                candidateList.AddRange(GM.GetBoards<BurstCakePanelC>());
                candidateList.AddRange(GM.GetBoards<BurstCakePanelD>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.CAGE)
            {
                candidateList.AddRange(GM.GetBoards<CagePanel>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.BIG_BLOCKER)
            {
                candidateList.AddRange(GM.GetBoards<CakePanelA>());
                candidateList.AddRange(GM.GetBoards<CakePanelB>());
                candidateList.AddRange(GM.GetBoards<CakePanelC>());
                candidateList.AddRange(GM.GetBoards<CakePanelD>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.INCREASER)
            {
                candidateList.AddRange(GM.GetBoards<CaramelPanel>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.CHAMELEON)
            {
                candidateList.AddRange(GM.GetBoards<ChameleonPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.MOVING_MOLE)
            {
                candidateList.AddRange(GM.GetBoards<CocoaMarshmallowPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.HIDDEN_BLOCK)
            {
                candidateList.AddRange(GetGoldBoard());
            }
            else if (missionInfo.missionType == MISSION_TYPE.UNDER_LAYER)
            {
                candidateList.AddRange(GetShadeBoard());
            }
            else if (missionInfo.missionType == MISSION_TYPE.COLOR_BLOCKER)
            {
                candidateList.AddRange(GM.GetBoards<ColorIcingPanel>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.SINKER4)
            {
                // Collectibles are not targeted themselves; their boards are gathered here to find
                // a board to clear near them.
                candidateCollectList.AddRange(GM.GetBoards<Collect04Piece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.SINKER5)
            {
                candidateCollectList.AddRange(GM.GetBoards<Collect05Piece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.SINKER3)
            {
                candidateCollectList.AddRange(GM.GetBoards<CollectPenguinPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.SINKER1)
            {
                candidateCollectList.AddRange(GM.GetBoards<IcePopPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.SINKER2)
            {
                candidateCollectList.AddRange(GM.GetBoards<IcecreamConePiece>());
            }
            else if (missionInfo.isNormalBlock)
            {
                candidateList.AddRange(GetNormalBoard(missionInfo.normalBlockIndex));
            }
            else if (missionInfo.missionType == MISSION_TYPE.RANDOM_CHANGER)
            {
                candidateList.AddRange(GM.GetBoards<MysteryPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.CLIMBER)
            {
                candidateList.AddRange(GM.GetBoards<PenguinPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.PUZZLE)
            {
                candidateList.AddRange(GetPuzzleBoard());
            }
            else if (missionInfo.missionType == MISSION_TYPE.FIXED_MULTI_BLOCKER)
            {
                candidateList.AddRange(GM.GetBoards<SnowPanel>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.BOOSTER_BOMB)
            {
                candidateList.AddRange(GM.GetBoards<BombPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.BOOSTER_LINE)
            {
                candidateList.AddRange(GM.GetBoards<VerticalPiece>());
                candidateList.AddRange(GM.GetBoards<HorizontalPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.BOOSTER_RAINBOW)
            {
                candidateList.AddRange(GM.GetBoards<SpecialFive>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.BOOSTER_X)
            {
                candidateList.AddRange(GM.GetBoards<XPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.TIMEBOMB)
            {
                candidateList.AddRange(GM.GetBoards<TimeBombPiece>());
            }
            else if (missionInfo.missionType == MISSION_TYPE.PAWS)
            {
                candidateList.AddRange(GM.GetBoards<PawPiece>());
            }
        }

        // For each collectible, cells in its column are scanned from its own row down to row 1.
        // The first scanned cell whose neighbour holds a destroyable piece or panel adds that
        // neighbour; reverse-gravity levels look at Top, others at Bottom.
        if (GM.CurrentLevel.isReverseGravityUseLevel)
        {
            if (candidateCollectList.Count > 0)
            {
                foreach (Board bd in candidateCollectList)
                {
                    Board _checker = bd;
                    for (int i = bd.PT.Y; i > -1; i--)
                    {
                        // Row 0 ends the scan before its neighbour is checked.
                        if (i == 0)
                            break;

                        _checker = GM[bd.PT.X, i];

                        Board top = _checker.Top;
                        if (top != null)
                        {
                            if ((top.IsFilled) && (top.Piece.IsDestroyable()))
                            {
                                candidateList.Add(top);
                                break;
                            }
                            else if ((top.Panel != null) && (top.Panel.IsDestroyable()))
                            {
                                candidateList.Add(top);
                                break;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (candidateCollectList.Count > 0)
            {
                foreach (Board bd in candidateCollectList)
                {
                    Board _checker = bd;
                    for (int i = bd.PT.Y; i > -1; i--)
                    {
                        if (i == 0)
                            break;

                        _checker = GM[bd.PT.X, i];

                        Board bottom = _checker.Bottom;
                        if (bottom != null)
                        {
                            if ((bottom.IsFilled) && (bottom.Piece.IsDestroyable()))
                            {
                                candidateList.Add(bottom);
                                break;
                            }
                            else if ((bottom.Panel != null) && (bottom.Panel.IsDestroyable()))
                            {
                                candidateList.Add(bottom);
                                break;
                            }
                        }
                    }
                }
            }
        }

        // The HashSet removes boards added by more than one mission or collectible; the resulting
        // order is not kept, which does not matter for random picking.
        candidateBlocks = new List<Board>(new HashSet<Board>(candidateList));
        SetNotMissionBlockCandidates();
    }

    /// <summary>
    /// Fills the normal pool with boards holding a NormalPiece that are not already mission
    /// candidates, so no board is in both pools.
    /// </summary>
    void SetNotMissionBlockCandidates()
    {
        List<Board> normalBlocks = JMFUtils.GM.GetBoards<NormalPiece>();
        List<Board> saveNormalBlocks = new List<Board>(normalBlocks);

        foreach (Board normalBlock in normalBlocks)
        {
            if (candidateBlocks.Contains(normalBlock))
            {
                saveNormalBlocks.Remove(normalBlock);
            }
        }

        candidateNormalBlocks = new List<Board>(new HashSet<Board>(saveNormalBlocks));

    }

    /// <summary>
    /// Boards with puzzleInfo are treated as puzzle owners. The boards belonging to each owner are
    /// gathered and deduplicated, and only shaded ones are kept.
    /// </summary>
    List<Board> GetPuzzleBoard()
    {
        List<Board> ownerBoardList = new List<Board>();
        
        foreach (Board bd in JMFUtils.GM.Boards)
        {
            if (bd.puzzleInfo != null)
            {
                ownerBoardList.Add(bd);
            }            
        }

        List<Board> saveBoardsOnPuzzle = new List<Board>();

        for (int i = 0; i < ownerBoardList.Count; i++)
        {
            saveBoardsOnPuzzle.AddRange(JMFUtils.GM.GetBoardsBelongedToPuzzle(ownerBoardList[i]));
        }

        HashSet<Board> removeDuplicateBoards = new HashSet<Board>(saveBoardsOnPuzzle);
        
        foreach (Board bd in saveBoardsOnPuzzle)
        {
            if (bd != null)
            {
                if (bd.IsShaded() == false)
                {
                    removeDuplicateBoards.Remove(bd);
                }
            }
        }

        return new List<Board>(removeDuplicateBoards);
    }

    List<Board> GetShadeBoard()
    {
        List<Board> saveShadeBoards = new List<Board>();
        foreach (Board bd in GM.Boards)
        {

            if (bd.IsShaded())
            {
                saveShadeBoards.Add(bd);
            }
        }

        return saveShadeBoards;
    }

    List<Board> GetGoldBoard()
    {
        List<Board> saveGoldBoards = new List<Board>();
        foreach (Board bd in GM.Boards)
        {

            if (bd.IsGold())
            {
                saveGoldBoards.Add(bd);
            }
        }

        return saveGoldBoards;
    }

    /// <summary>
    /// Returns boards holding a NormalPiece of the given colour index, used for missions that ask
    /// for a count of normal blocks.
    /// </summary>
    List<Board> GetNormalBoard(int _colorIndex)
    {
        List<Board> saveNormalBoard = new List<Board>();

        List<Board> boardNormalPieces = GM.GetBoards<NormalPiece>();
        
        foreach (Board bd in boardNormalPieces)
        {
            if(bd.ColorIndex == _colorIndex)
            {
                saveNormalBoard.Add(bd);
            }

        }

        return saveNormalBoard;
    }

    /// <summary>
    /// No effect is played here; the definition's effectTime is returned to the caller as is.
    /// </summary>
    public override float ShowDestroyEffect(GamePiece gp, PieceDefinition _pd)
    {
        return effectTime;
    }
}
