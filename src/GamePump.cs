/*
 * Runs the board's turn cycle as a chain of pump objects, each a phase whose Next() does one step
 * of work and returns either itself (keep waiting) or the next pump held on the game manager. The
 * chain here runs from dropping pieces to matching (drop), jam jars (match), cookie cutters, and
 * then the puzzle pump. The pie pump hands off to the drop pump or the boss pump, and
 * GetNextPhaseOfEnd picks between drop, clear, fail and idle. Each pump keeps its own counters and
 * flags across calls, and ResetPump clears them and rescans the boards for the panels it tracks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Debugger = PriveLio.Diagnostics.Debugger;

/// <summary>
/// Base for every phase; Next() is polled repeatedly and its return value becomes the active pump,
/// so returning this keeps the phase running on the next call.
/// </summary>
public abstract class GamePump
{
    protected GameManager GM { get { return JMFUtils.GM; } }
    public abstract PUMP_STATE State { get; }

    public virtual void ResetPump() { }
    public abstract GamePump Next();

    /// <summary>
    /// Chooses the phase after the board settles: the drop pump if a sinker was collected,
    /// otherwise clear, fail or idle. isMoveActionCall is set before any branch, so it is set
    /// whichever pump is returned.
    /// </summary>
    protected GamePump GetNextPhaseOfEnd()
    {
        GM.isMoveActionCall = true;
        // A collected sinker leaves gaps, so control goes back to dropping before any clear or
        // fail check.
        if (MissionCollectManager.ins.CollectSinker()) return GM.dropPump;

        // Combo is reported as ComboCount - 1 and then reset to 1, so a single match with no
        // cascade reports 0, but only while the game is in PLAY.
        if (GM.State == JMF_GAMESTATE.PLAY)
        {
            JMFRelay.FireOnBoardStable();
            JMFRelay.FireOnFinishCombo(GM.ComboCount - 1);
            GM.ComboCount = 1;
        }

        // With CallJumpCnt above zero on an isPawsuseLevel level, only the clear check runs; the
        // fail check is skipped and the result is idle.
        if (GM.CallJumpCnt > 0)
        {
            if (GM.CurrentLevel.isPawsuseLevel)
            {
                if (GM.IsClearedLevel(GM.CurrentLevel))
                {
                    return GM.clearPump;
                }
                return GM.idlePump;
            }

            if (GM.IsClearedLevel(GM.CurrentLevel))
            {
                return GM.clearPump;
            }
            else if (GM.IsFailLevel())
            {
                return GM.failPump;
            }


            return GM.idlePump;
        }
        else
        {
            // With CallJumpCnt at zero or below, clear is checked before fail, so a level meeting
            // both conditions is treated as cleared.
            if (GM.IsClearedLevel(GM.CurrentLevel))
            {
                return GM.clearPump;
            }
            else if (GM.IsFailLevel())
            {
                return GM.failPump;
            }
            return GM.idlePump;
        }
    }
}

#region ShufflePump
/// <summary>
/// Holds the cycle until at least MinWaitTime has passed and every board reports STABLE, then
/// returns to idle.
/// </summary>
public class WaitStablePump : GamePump
{
    float elapsedTime = 0f;
    public WaitStablePump() {}

    public float MinWaitTime { get; set; }
    public override PUMP_STATE State { get { return PUMP_STATE.WAIT; } }
    /// <summary>
    /// Each call adds the frame's deltaTime; the wait must strictly exceed MinWaitTime, e.g. 0.5
    /// with 0.016-second frames needs 32 calls before boards are even checked.
    /// </summary>
    public override GamePump Next()
    {
        elapsedTime += Time.deltaTime;

        if ( elapsedTime <= MinWaitTime )
            return this;

        foreach (var bd in GM.Boards)
        {
            if (bd.State != BOARD_STATE.STABLE) return this;
        }

        // The timer is cleared only on leaving, so a later entry starts counting from zero again.
        elapsedTime = 0f;
        return GM.idlePump;
    }

    public override void ResetPump()
    {
        elapsedTime = 0f;
    }
}

/// <summary>
/// Runs a shuffle in two calls: the first call asks the manager to shuffle, and the next call
/// outside the SHUFFLE game state returns to idle.
/// </summary>
public class ShufflePump : GamePump
{
    private bool shuffled = false;
    public ShufflePump()
    {

    }
    public override PUMP_STATE State { get { return PUMP_STATE.SHUFFLE; } }
    public override GamePump Next()
    {
        // While the manager is in the SHUFFLE state this pump neither shuffles nor leaves.
        if ( GM.State == JMF_GAMESTATE.SHUFFLE ) return this;

        if ( shuffled ) {
            shuffled = false;

            return GM.idlePump;
        }

        // shuffled marks that the request was made, so the next eligible call leaves instead of
        // shuffling again.
        GM.Shuffle();
        shuffled = true;
        return this;
    }

    public override void ResetPump() {
        shuffled = false;
    }
}

#endregion ShufflePump

#region DropPump
/// <summary>
/// Pulls pieces down (or up on reverse-gravity levels) until all boards are stable, collects
/// sinkers that reached their goal row, then hands off to matching.
/// </summary>
public class DropPump : GamePump
{
    int[] dropDirections;
    int retryCount = 0, targetRetryCount = 0, emptyPieceCount = 0;
    bool isCreatePieceInEmpty = false;

    public Point findpt;

    public DropPump()
    {

    }
    public override PUMP_STATE State { get { return PUMP_STATE.DROP; } }
    public override GamePump Next()
    {
        // Waits while any flying two-by-two piece is still in the air before moving pieces.
        if (GameManager.howManyFlyingTwotwo > 0) {
            return this;
        }

        // On portal levels retryCount counts calls to bound how long the board may stay unstable.
        // The first call sets a limit of 30. At call 30, dropping boards are initialised, pieces
        // may be created in empty cells, and the limit becomes emptyPieceCount + 80.
        if (GM.hasPortalLevel)
        {
            if (++retryCount == 1)
            {
                isCreatePieceInEmpty = false;
                targetRetryCount = 30;
                emptyPieceCount = 0;
            }
            else if (retryCount == 30)
            {                
                GM[0, 0].InitDroppingBoards();
                emptyPieceCount = GM.GetEmptyPieceCount();
                targetRetryCount = emptyPieceCount + 80;
                isCreatePieceInEmpty = true;
            }

            // Once past the limit, it is recomputed from the floating columns. For example, 5
            // empty pieces and 2 floating columns give 5 * 8 + 80 = 120, so regeneration below
            // waits until call 121.
            if (retryCount > targetRetryCount)
            {
                int floating = GM[0, 0].GetFloatingColumnCount(GM.spawnableTopBoards);
                targetRetryCount = emptyPieceCount * (10 - floating) + 80;
            }
        }

        // Reverse gravity works on two rows around reverseGravityY. The row above is refilled only
        // while reverseGravityY + 1 stays at most 8. The row itself pulls from below only when
        // reverseGravityY is 0 or more.
        if ( GM.CurrentLevel.isReverseGravityUseLevel ) {
            if ( GameManager.reverseGravityY < 8 ) {
                for ( int i = 0; i < GameManager.Width; ++i ) {
                    GM[ i, GameManager.reverseGravityY + 1 ].StealPiece( isCreatePieceInEmpty );
                }
            }

            if ( GameManager.reverseGravityY > -1 ) {
                for ( int i = 0; i < GameManager.Width; ++i ) {
                    GM[ i, GameManager.reverseGravityY ].StealPieceFromBottom();
                }
            }
        } else {
            // Normal gravity pulls into each spawnable bottom board and into the board above every
            // portal exit.
            for ( int i = 0, length = GM.spawnableBottomBoards.Count; i < length; ++i ) {
                GM.spawnableBottomBoards[ i ].StealPiece( isCreatePieceInEmpty );
            }

            foreach ( var board in GM.Boards ) {
                if ( board.PortalType == PORTAL_TYPE.OUT && board.Top != null ) {
                    board.Top.StealPiece( isCreatePieceInEmpty );
                }
            }
        }

        // Clears the IsStealed flag on every board after the stealing pass, so none carries over
        // into the next call.
        foreach (var bd in GM.Boards)
        {
            bd.IsStealed = false;
        }

        // While anything still moves the pump repeats. On portal levels, exceeding the limit
        // resets retryCount and regenerates the dropping boards, restarting the count from call 1.
        if (!GM.IsAllBoardStable)
        {
            if (GM.hasPortalLevel && retryCount > targetRetryCount)
            {
                retryCount = 0;
                GM[0, 0].RegenDroppingBoards();
            }

            return this;
        }

        // Looks for the first treasure piece, excluding penguins. A treasure at or below
        // sinkerGoal[1] (at or above it under reverse gravity) is collected directly. Otherwise
        // CollectSinker is tried, and the loop stops at the first success.
        bool isSinkerCollected = false;
        foreach (var board in GM.Boards)
        {
            if (!(board.PD is TreasurePiece)) continue;
            if (board.PD is PenguinPiece) continue;

            bool isSinkerGoal = false;
            if ( GM.CurrentLevel.isReverseGravityUseLevel ) {
                if (board.Y >= GM.CurrentLevel.sinkerGoal[1])
                {
                    isSinkerGoal = true;
                }
            } else {
                if (board.Y <= GM.CurrentLevel.sinkerGoal[1])
                {
                    isSinkerGoal = true;
                }
            }

            // Treasure Chest가 존재할때
            if (isSinkerGoal && (board.PD is TreasurePiece) && GM.CurrentLevel.sinkerGoal[1] != 0)
            {
                // A goal row of 0 never counts as reached here, so such treasures fall through to
                // the CollectSinker branch.
                MissionCollectManager.ins.DelectCollectSinker(board);
                isSinkerCollected = true;

                break;
            }
            else if (MissionCollectManager.ins.CollectSinker())
            {
                isSinkerCollected = true;

                break;
            }
        }

        // Pieces are regenerated on every board before deciding, whether or not a sinker was
        // collected.
        foreach (var bd in GM.Boards)
        {
            bd.RegenPiece();
        }

        // A collected sinker opens a gap, so the pump stays in dropping with a fresh retry count.
        if (isSinkerCollected)
        {
            retryCount = 0;

            return this;
        }

        // A settled board with no sinker resets the counter, readies the pancake fountain and boss
        // for destruction, and empties the two-by-two candidate lists before matching.
        retryCount = 0;
        JMFUtils.GM.SetAvailableDestroyForPancakeFountain();
        JMFUtils.GM.SetAvailableDestroyForBoss();

        TwotwoPiece.candidateBlocks.Clear();
        TwotwoPiece.candidateNormalBlocks.Clear();

        return GM.matchPump;
    }

    /// <summary>
    /// Recomputes the spawnable top and bottom boards; the asserts expect at least one of each.
    /// </summary>
    public override void ResetPump()
    {
        retryCount = 0;

        GM.spawnableTopBoards = GM[0, 0].GetSpawnableTopBoards();
        GM.spawnableBottomBoards = GM[0, 0].GetSpawnableBottomBoards();

        dropDirections = GM.CurrentLevel.dropDirections == null ? new int[81] : GM.CurrentLevel.dropDirections;

        Debugger.Assert(GM.spawnableTopBoards.Count > 0, "LevelNumber : GM.CurrentLevel.GlobalIndexGM.spawnableTopBoards count error");
        Debugger.Assert(GM.spawnableBottomBoards.Count > 0, "LevelNumber : GM.CurrentLevel.GlobalIndexGM.spawnableBottomBoards count error");
    }
}
#endregion DropPump

#region MatchPump
/// <summary>
/// Scans the stable board for matches and sends control back to dropping if any matched, otherwise
/// on to the jam jar phase.
/// </summary>
public class MatchPump : GamePump
{
    public MatchPump()
    {

    }
    public override PUMP_STATE State { get { return PUMP_STATE.MATCH; } }
    public override GamePump Next()
    {
        bool hasMatched = false;
        List<Board> linkedSquares = new List<Board>();

        if (!GM.IsAllBoardStable) return this;

        // Piece types are tried from the last index down to 0, skipping types without a match
        // condition. A board stays flagged for checking until the index 0 pass, so every earlier
        // type still sees it.
        for (int pdIdx = GM.PieceTypes.Length - 1; pdIdx >= 0; --pdIdx)
        {
            if (!GM.PieceTypes[pdIdx].hasMatchCondition) continue;

            HashSet<Board> boardsChecked = new HashSet<Board>();

            foreach (Board bd in GM.Boards)
            {
                // Boards already cleared of IsNeedMatchCheck, by a match or an earlier pass, are
                // skipped.
                if (!bd.IsNeedMatchCheck) continue;
                if (boardsChecked.Contains(bd)) continue;
                if (bd.IsMatchable) // == true
                {
                    boardsChecked.Add(bd);

                    // Square candidates are gathered only when two-by-two matches are enabled;
                    // otherwise an empty list is passed so Match can clear it safely.
                    if (GM.isTwoTwoAvailiable)
                    {
                        linkedSquares = GM.GetSquareMatchableBoards(bd, bd);
                    }
                    else
                    {
                        linkedSquares = new List<Board>();
                    }

                    List<Board> linkedCubesX = GM.GetRowMatchableBoards(bd, bd.ColorIndex, JMF_DIRECTION.NONE);
                    List<Board> linkedCubesY = GM.GetColMatchableBoards(bd, bd.ColorIndex, JMF_DIRECTION.NONE);

                    if (Match(GM.PieceTypes[pdIdx], bd, linkedCubesX, linkedCubesY, linkedSquares)) hasMatched = true;

                    if (pdIdx == 0) bd.IsNeedMatchCheck = false;
                    // A penguin never matches (Match refuses it), so an earlier board's match still
                    // counts for the combo.
                    if ( bd.Piece.PD is PenguinPiece ) {
                        bd.IsNeedMatchCheck = false;
                    }
                }
                else
                {
                    // A board that cannot match is dropped from checking at once, so later type
                    // passes skip it.
                    bd.IsNeedMatchCheck = false;
                }
            }
        }

        // Any match raises the combo and loops back to dropping, so cascades repeat drop and match
        // until nothing matches.
        if ( hasMatched ) {
            GM.IncreaseCombo();

            return GM.dropPump;
        }

        return GM.jamJarPump;
    }

    /// <summary>
    /// Narrows the candidate lists to one shape before letting the piece definition decide, then
    /// hits every linked board and scores the total.
    /// </summary>
    private bool Match(PieceDefinition pd, Board bd, List<Board> linkedCubesX, List<Board> linkedCubesY, List<Board> linkedSquares)
    {
        Debugger.Assert(linkedCubesX != null, "GameManager.Match : X List is null.");
        Debugger.Assert(linkedCubesY != null, "GameManager.Match : Y List is null.");
        Debugger.Assert(linkedSquares != null, "GameManager.Match : Square List is null.");

        int addScore = 0;
        // The color and definition are read before pd.Match, which takes bd by ref, so scoring and
        // the splash use the values from before the match.
        int savedColorIndex = bd.Piece.ColorIndex;

        bool isMatched = false, isShowEffect = false;

        PieceDefinition bdPD = bd.Piece.PD;

        if ( pd is PenguinPiece ) {
            return false;
        }

        if ( bdPD is PenguinPiece ) {
            return false;
        }

        // Line shapes override squares. With X at 3 and Y at 1, the first rule drops the squares
        // and the third clears the column list, leaving a plain row match.
        if ( linkedCubesX.Count >= 3 || linkedCubesY.Count >= 3 ) {
            linkedSquares.Clear();
        }

        if ( linkedCubesX.Count >= 2 && linkedCubesY.Count >= 2 ) {
            linkedSquares.Clear();
        }

        // A line of 2 or more with a count of exactly 1 the other way discards that single-cell
        // side, so only the longer line is passed on.
        if ( linkedCubesX.Count >= 2 && linkedCubesY.Count == 1 ) {
            linkedCubesY.Clear();
            linkedSquares.Clear();
        }

        if ( linkedCubesY.Count >= 2 && linkedCubesX.Count == 1 ) {
            linkedCubesX.Clear();
            linkedSquares.Clear();
        }

        // A normal piece adds matchScore times ComboCount, e.g. 50 at combo 3 adds 150. Other
        // types may turn on the hit effect based on the original piece's definition.
        if ( pd.Match( ref bd, linkedCubesX, linkedCubesY, linkedSquares, out addScore ) ) {
            if ( pd is NormalPiece ) {
                addScore += GM.matchScore * GM.ComboCount;
            }
            else if ( IsShowEffectPiece( bdPD ) ) {                
                isShowEffect = true;
            }

            List<Board> linkedBoards = new List<Board>();
            linkedBoards.Add( bd );

            // Each linked board stops needing a match check, is hit, adds its returned score, and
            // joins the splash list along with bd.
            foreach ( var linkedBd in linkedCubesX ) {
                linkedBd.IsNeedMatchCheck = false;
                addScore += linkedBd.Hit( true, isShowEffect );
                linkedBoards.Add( linkedBd );
            }

            foreach ( var linkedBd in linkedCubesY ) {
                linkedBd.IsNeedMatchCheck = false;
                addScore += linkedBd.Hit( true, isShowEffect );
                linkedBoards.Add( linkedBd );
            }

            foreach ( var linkedBd in linkedSquares ) {
                linkedBd.IsNeedMatchCheck = false;
                addScore += linkedBd.Hit( true, isShowEffect );
                linkedBoards.Add( linkedBd );
            }

            // The lists are cleared after use, so the caller's lists come back empty.
            GM.IncreaseScore( addScore, bd.PT, savedColorIndex );
            linkedCubesX.Clear();
            linkedCubesY.Clear();
            linkedSquares.Clear();
            GM.SplashHit( linkedBoards, savedColorIndex ); 

            BMSoundHelper.Play( "3m", false, 1f );
            isMatched = true;
        }

        return isMatched;
    }

    bool IsShowEffectPiece ( PieceDefinition pd ) {
        if ( pd is NormalPiece ) {
            return true;
        }
        else if ( pd is PenguinPiece ) {
            return true;
        }

        return false;
    }
}
#endregion MatchPump

#region JamJarPump
/// <summary>
/// Fills jam jars from same-colored normal pieces above them and blows up jars whose durability
/// reaches zero, one jar at a time.
/// </summary>
public class JamJarPump : GamePump
{
    /// <summary>
    /// Maps each board holding a jam jar panel to its JamJar component; rebuilt by ResetPump and
    /// shrunk as jars explode.
    /// </summary>
    public Dictionary<Board, JamJar> jamjars = new Dictionary<Board, JamJar>();
    List<Board> explodBds = new List<Board>();

    private bool exploded = false;
    private int explodedCount = 0;

    public JamJarPump()
    {

    }
    public override PUMP_STATE State
    {
        get { return PUMP_STATE.JAMJAR; }
    }
    public override GamePump Next()
    {
        // An explosion in progress holds the pump until the panel's destroy callback clears
        // exploded.
        if (exploded) return this;

        if (IsExplod())
        {
            PerformPower();

            return this;
        }


        // Keys are copied so the dictionary is only read during the loop.
        List<Board> keys = new List<Board>(jamjars.Keys);
        bool isJamJarMovementRunning = false;
        for (int idx = 0, length = keys.Count; idx < length; ++idx)
        {
            // Only a normal piece with a live GameObject directly above the jar counts, and its
            // color must match the jar panel's color.
            if ( keys[ idx ].Top == null
                 || keys[ idx ].Top.Piece == null 
                 || !(keys[idx].Top.PD is NormalPiece)
                 || (keys[idx].Top.Piece.GO == null) )
                continue;

            if ( keys[ idx ].Panel.ColorIndex != keys[ idx ].Top.ColorIndex ) continue;

            JamJar jamjar = jamjars[keys[idx]];
            Board bdRef = keys[idx];
            // Durability drops at once, but the piece's hit and sprite update finish in the Move
            // callback, which also marks the top board for a drop check.
            jamjar.Durability--;
            isJamJarMovementRunning = true;
            Move(bdRef, bdRef.Top, () =>
            {
                bdRef.Top.IsNeedDropCheck = true;
                jamjar.SetSprite();
            });
        }

        // Any filled jar sends control to dropping so the emptied cell refills before jars are
        // checked again.
        if (isJamJarMovementRunning) return GM.dropPump;

        // The explosion check runs both before and after filling, so a jar emptied this call
        // explodes on the same call when nothing needed dropping.
        if (IsExplod())
        {
            PerformPower();

            return this;
        }

        return GM.cookieCutterPump;
    }

    public override void ResetPump()
    {
        exploded = false;
        explodBds.Clear();

        jamjars.Clear();
        foreach (Board bd in GM.Boards)
        {
            if (bd.PND is JamJarPanel)
            {
                JamJar jamjar = bd.Panel.GO.GetComponent<JamJar>();
                jamjars.Add(bd, jamjar);
            }
        }
    }

    /// <summary>
    /// Records only the first jar with durability 0 or below, so explodBds holds at most one board.
    /// </summary>
    private bool IsExplod()
    {
        explodBds.Clear();
        List<Board> keys = new List<Board>(jamjars.Keys);
        for (int idx = 0, length = keys.Count; idx < length; ++idx)
        {
            JamJar jamjar = jamjars[keys[idx]];

            if (jamjar.Durability <= 0)
            {
                explodBds.Add(keys[idx]);
                break;
            }
        }

        return explodBds.Count > 0;
    }

    /// <summary>
    /// Slides the piece onto the jar while shrinking it to 0.01 scale over 0.3 seconds, and hits
    /// the source board with the same 0.3-second delay and the completion callback.
    /// </summary>
    private void Move(Board bd, Board bdTop, System.Action onComplete)
    {
        Sequence mSequence = DOTween.Sequence();
        Tween tween = bdTop.Piece.GO.transform.DOMove(bd.Position, 0.3f);
        mSequence.Insert(0, tween);
        tween = bdTop.Piece.GO.transform.DOScale(new Vector3(0.01f, 0.01f, 0.01f), 0.3f);
        mSequence.Insert(0, tween);
        mSequence.Play();

        bdTop.Hit(0.3f, onComplete);
    }

    void PerformPower()
    {
        exploded = true;

        Board explodBd = explodBds[0];
        explodBds.RemoveAt(0);
        // The jar leaves the dictionary before destruction so it is neither filled nor counted
        // again.
        jamjars.Remove(explodBd);
        GM.GetPanelType<JamJarPanel>().
            DestroyPanel(explodBd.Panel, () =>
            {
                // Once the panel animation ends, the pump is released and the panel is destroyed
                // with durability forced to -1.
                exploded = false;

                explodBd.Panel.Durability = -1;
                explodBd.Panel.Destroy(false, true, -1, success => { });
            });
    }
}
#endregion JamJarPump

#region CookieCutterPump
/// <summary>
/// Destroys cookie cutter panels whose color matches the normal piece above them, then moves on to
/// the puzzle phase.
/// </summary>
public class CookieCutterPump : GamePump
{
    public List<Board> cookieCutters = new List<Board>();

    public CookieCutterPump()
    {

    }
    public override PUMP_STATE State
    {
        get { return PUMP_STATE.COOKIECUTTER; }
    }
    public override GamePump Next()
    {
        for ( int i = 0; i < cookieCutters.Count; ++i ) {
            if ( cookieCutters[ i ].Top == null
                 || cookieCutters[ i ].Top.Piece == null
                 || !( cookieCutters[ i ].Top.PD is NormalPiece )
                 || ( cookieCutters[ i ].Top.Piece.GO == null ) )
                continue;

            // The piece above is hit and the panel destroyed with its own color index; the board
            // then leaves the list for good.
            if ( cookieCutters[ i ].Panel.ColorIndex != cookieCutters[ i ].Top.ColorIndex ) continue;
            
            cookieCutters[i].Top.Hit();

            cookieCutters[i].Panel.Destroy(false, true, cookieCutters[i].Panel.ColorIndex, success => { });
            // The board that moves into index i is looked at next.
            cookieCutters.Remove(cookieCutters[i--]);
        }

        // Leaves after a single pass whether or not any cutter fired.
        return GM.puzzlePump;
    }


    public override void ResetPump()
    {
        cookieCutters.Clear();
        foreach (Board bd in GM.Boards)
        {
            if (bd.PND is CookieCutterPanel)
            {
                cookieCutters.Add(bd);
            }
        }
    }
}
#endregion CookieCutterPump

#region PiePump

/// <summary>
/// Explodes at most one explodable color pie per cycle, hitting the surrounding boards ring by
/// ring, then returns to dropping.
/// </summary>
public class PiePump : GamePump
{
    public List<Board> pies = new List<Board>();
    public List<Board> explodePies = new List<Board>();

    int explodeCount = 0;
    bool exploded = false;

    public PiePump()
    {
    }
    public override PUMP_STATE State { get { return PUMP_STATE.PIE; } }
    public override GamePump Next()
    {
        // Waits while any pie panel's destroy callback is still pending.
        if (explodeCount > 0) {
            return this;
        }

        // exploded is set while the blast starts, so the call after all pies finish goes to
        // dropping once and clears the flag.
        if ( exploded ) {
            exploded = false;
            return GM.dropPump;
        }

        explodePies.Clear();

        // Takes the first explodable pie only: it is collected for the mission, scored, and
        // removed from pies so it is not found again.
        for (int i = 0; i < pies.Count; ++i)
        {
            if ( ( pies[ i ].PND as ColorPiePanel ).IsExplodable( pies[ i ].Panel ) ) {
                explodePies.Add( pies[ i ] );
                exploded = true;
                MissionCollectManager.ins.CollectMultiColorBlocker( pies[ i ] );

                GM.IncreaseScore( pies[ i ].PND.destroyScore, pies[ i ].PT, 6 );
                pies.RemoveAt( i-- );
                break;
            }
        }

        // With no explodable pie, control passes to the boss phase.
        if (exploded) {
            PerformPower();

            return this;
        }

        return GM.bossPump;
    }

    public override void ResetPump()
    {
        explodeCount = 0;
        exploded = false;
        pies.Clear();
        explodePies.Clear();
        foreach (Board bd in GM.Boards)
        {
            if (bd.PND is ColorPiePanel)
            {
                pies.Add(bd);
            }
        }
    }

    /// <summary>
    /// Destroys each selected pie with a rainbow effect, counting pending destroys in explodeCount,
    /// then hits boards at distances 1 through 8.
    /// </summary>
    void PerformPower()
    {
        List<Board> firstLinked = new List<Board>();
        firstLinked.AddRange( explodePies );

        for (int i = 0; i < explodePies.Count; ++i)
        {
            explodeCount++;
            explodePies[i].Panel.Durability = -1;
            (explodePies[i].Panel.PND as ColorPiePanel).ShowRainbowEffect(explodePies[i]);
            explodePies[i].Panel.Destroy(false, true, -1, success => {
                explodeCount--;
            });
        }

        // Ring i is hit with a 0.1 * i second delay, so distance 3 lands at 0.3 seconds and the
        // blast spreads outward.
        for (int i = 1; i < 9; ++i)
        {
            for (int j = 0; j < explodePies.Count; ++j)
            {
                List<Board> newlyLinked = new List<Board>();
                List<Board> distLinked = explodePies[j].GetBoardsFromDistance(i);

                for (int n = 0; n < distLinked.Count; ++n)
                {
                    // firstLinked starts with the exploding pies and gathers every ring, so each
                    // board is hit at most once. Other pie panels are never hit but still enter
                    // firstLinked.
                    if (firstLinked.Contains(distLinked[n])) continue;
                    if (distLinked[n].PND is ColorPiePanel) continue;

                    newlyLinked.Add(distLinked[n]);

                }
                foreach (Board bd in newlyLinked) bd.Hit(i * 0.1f);
                firstLinked.AddRange(distLinked);
            }
        }
    }
}
#endregion PiePump
