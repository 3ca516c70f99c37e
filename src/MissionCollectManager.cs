/*
 * Counts mission goals as pieces are cleared and sends a flying icon for each collection. Most
 * collect methods follow the same steps. They check a level flag, raise a counter on the
 * GameManager and compute remaining as the level target minus that counter. Only while remaining
 * stays at zero or above do they take a pooled "GainedMissionItem2" sprite and pass it, with a
 * mission key string, to the static MissionCollecting delegate. That delegate's callback then
 * fires the matching JMFRelay display event. Sinker goals are read as flat x,y pairs from
 * sinkerGoal and get their own move-and-shrink tween before that hand-off.
 */
using UnityEngine;
using System;

using Holoville.HOTween;
using PriveLio.Diagnostics;

/// <summary>
/// Mission collect manager.
/// 임무 모음 집계
/// </summary>
public class MissionCollectManager : MonoBehaviour {

  /// <summary>
  /// Singleton reference that Start assigns, so ins is null until this component's Start has run.
  /// </summary>
  private static MissionCollectManager instance;
	public static MissionCollectManager ins 
  {
		 get { return instance ; } 
     set { instance = value; }
	}

  /// <summary>
  /// Hand-off signature: the first argument is an object array holding the icon object and a
  /// mission key string, and the second is the callback that fires the display event.
  /// </summary>
  public delegate void AnimateMissionItem<T1, T2>(T1 _param, T2 _callback);
  /// <summary>
  /// Must be assigned elsewhere before any collect method runs, because invoking a null delegate
  /// throws NullReferenceException.
  /// </summary>
  public static AnimateMissionItem<object, Action > MissionCollecting;
  static Action cachedCallback;
	// Use this for initialization
	void Start () {
    instance = this;
	}

  /// <summary>
  /// Resolved through JMFUtils on every access rather than cached.
  /// </summary>
  GameManager GM{
    get{
      return JMFUtils.GM;
    }
  }

  #region Test
  /// <summary>
  /// Precondition: _pd must be a BlockerPiece, because the result of the as-cast is dereferenced
  /// without a null check.
  /// </summary>
  public void CollectBlocker(GameObject go, PieceDefinition _pd, Point _pt)
  {
    if(GM.CurrentLevel.isClearBlockerGame == false)
      return;

    Board bd = GM[_pt];
    BLOCKER_TYPE blockerType = (_pd as BlockerPiece).Type;
    var typeIndex = (int)blockerType;
    int remainCount = 0;
    GM.BlockerCounts[typeIndex] += 1;
    // Example with a target of 3: counts 1, 2 and 3 give 2, 1 and 0, and all of them animate. A
    // fourth hit makes the count 4 and remain -1, so nothing is shown, yet the count stays raised.
    remainCount    = GM.CurrentLevel.blockers[typeIndex] - GM.BlockerCounts[typeIndex];

    if(remainCount >= 0)
    {
      
      // The logical event fires at once, while the display event waits for MissionCollecting's
      // callback.
      JMFRelay.FireOnCollectBlocker(blockerType, remainCount);
      AnimateGainBlocker(go, bd, _pd, blockerType, remainCount );
    }
  }

  void AnimateGainBlocker(GameObject go, Board bd, PieceDefinition pd, BLOCKER_TYPE blockerType, int remainCount )
  {
    var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
    // The pooled prefab has a child named Fonduechoco that is hidden for plain collections; only
    // the sinker path turns it back on.
    sr.transform.Find("Fonduechoco").gameObject.SetActive(false);

    // The icon name comes from bd.Piece rather than from pd, and its upper-cased form becomes the
    // mission key below.
    sr.spriteName = bd.Piece.GetImageName(); 
    sr.transform.position = bd.Position;
    JMFUtils.autoScale( sr.gameObject );

    object[] param =  new object[]{ sr.gameObject,  sr.spriteName.ToUpper() };
    MissionCollecting( param, ()=>{
       JMFRelay.FireOnCollectBlockerForDisplay(blockerType, remainCount); 
    });
     
  }


    public void CollectPuzzle(Board bd)
    {
        // There is no level-flag check here. PuzzleCount counts down and is decremented even when
        // already zero, so a negative result means nothing is left to show.
        GM.PuzzleCount -= 1;
        int remainCount = GM.PuzzleCount;

        if (remainCount < 0)
            return;

        // The board's puzzle object itself is handed over instead of a pooled sprite.
        object[] param = new object[] { bd.puzzle, "PUZZLE" };
        BMSoundHelper.Play("find_marshmallow");
        MissionCollecting(param, () => {
            JMFRelay.FireOnChangeRemainPuzzle(remainCount);
           
        });
    }


    #region SINKER
    /// <summary>
    /// Read-only check of whether any sinker goal cell holds a treasure piece. sinkerGoal is a flat
    /// array of x,y pairs, so i steps by 2 and i+1 is the row; an odd length would index past the
    /// end.
    /// </summary>
    public bool isRealCollectSinker()
    {
        if(GM.CurrentLevel.sinkerGoal == null )
        {
            return false;
        }

        bool returnValue = false;
        int currY =0;
        for(int i=0; i<GM.CurrentLevel.sinkerGoal.Length; i+=2)
        {
            
            Point pt     = new Point( GM.CurrentLevel.sinkerGoal[i], GM.CurrentLevel.sinkerGoal[i+1]);
            Board bd     = GM[pt];
            
            if(bd.IsFilled == false)
                continue;

            if((bd.PD is TreasurePiece) == false)
                continue;

            returnValue =true;
            // Starts the column scan one row below the goal's y. A goal on row 5 scans rows 4, 3,
            // 2 and 1, while goals on rows 0 and 1 both end in the else branch, which checks row 0
            // alone.
            if(GM.CurrentLevel.sinkerGoal[i+1]>0)
            {
                currY = GM.CurrentLevel.sinkerGoal[i+1]-1;
            }
            else
            {
                currY = 0;
            }   
            //위로 하나씩 더 올라가서 찾는다.
            if(currY>0)
            {
                // Row 0 is never reached in this loop. A continue here moves on within the column,
                // while the continue statements in the else branch move on to the next goal.
                for(; currY >0; currY--)
                {
                    pt = new Point(GM.CurrentLevel.sinkerGoal[i], currY );
                    bd     = GM[pt];
                    if(bd.IsFilled == false)
                        continue;

                    if((bd.PD is TreasurePiece) == false)
                        continue;

                    returnValue =true;
                }
            }
            else
            {
                
                pt = new Point(GM.CurrentLevel.sinkerGoal[i], currY );
                bd     = GM[pt];
                if(bd.IsFilled == false)
                    continue;

                if((bd.PD is TreasurePiece) == false)
                    continue;

                returnValue =true;
            }

        }

        // True once any goal cell qualifies, since the scans above only ever set it to true.
        return returnValue;
    }

    public void RemovePieceFinder(int ptx)
    {
        // This removes only the first treasure found in the column, from row 0 upward.
        for(int i=0; i<GameManager.Height; i++)
        {
            Point pt = new Point(ptx, i );
            Board bd = GM[pt];
            if(bd.IsFilled == false)
                continue;

            if((bd.PD is TreasurePiece) == false)
                continue;

            // Counts the treasure whether or not the level is a collect-sinker game, unlike
            // CollectSinker and DelectCollectSinker. The type is read before RemovePiece clears
            // the cell.
            IncreaseSinker(bd, (bd.PD as TreasurePiece).Type);
            bd.RemovePiece(false);
            break;
        }
    }

    /// <summary>
    /// Precondition in collect-sinker games: bd.PD must be a TreasurePiece. The piece is removed in
    /// either case.
    /// </summary>
    public void DelectCollectSinker(Board bd)
    {
        if(GM.CurrentLevel.sinkerGoal == null )
        {
            return;
        }

        if(GM.CurrentLevel.isCollectSinkerGame)
        {
            IncreaseSinker(bd, (bd.PD as TreasurePiece).Type);
        }
        bd.RemovePiece(false);
    }

    /// <summary>
    /// Removes every treasure sitting on a goal cell, counting each one only in collect-sinker
    /// games, and returns whether at least one was found.
    /// </summary>
    public bool CollectSinker()
    {
    
        if(GM.CurrentLevel.sinkerGoal == null )
        {
          return false;
        }

        bool returnValue = false;
        for(int i=0; i<GM.CurrentLevel.sinkerGoal.Length; i+=2)
        {
            Point pt     = new Point( GM.CurrentLevel.sinkerGoal[i], GM.CurrentLevel.sinkerGoal[i+1]);
            Board bd     = GM[pt];
            if(bd.IsFilled == false)
                continue;

            if((bd.PD is TreasurePiece) == false)
                continue;

            returnValue =true;
            if(GM.CurrentLevel.isCollectSinkerGame)
            {
                IncreaseSinker(bd, (bd.PD as TreasurePiece).Type);
            }
            bd.RemovePiece(false);
        }

        return returnValue;
    }

    public void IncreaseSinker(Board bd, SINKER_TYPE _type)
    {
        int remainCount = 0;

        int typeIndex = (int)_type;
        GM.TreasureCounts[typeIndex] ++;
        remainCount    = GM.CurrentLevel.sinkers[typeIndex] - GM.TreasureCounts[typeIndex];
        // Only the relay event depends on remainCount here. The animation below runs even past the
        // target, and AnimateGainSinker then decides how it ends.
        if(remainCount >= 0)
        {
           JMFRelay.FireOnCollectTreasure(_type, remainCount);
        }

        AnimateGainSinker( bd, _type, remainCount );
    }

    void AnimateGainSinker(Board bd, SINKER_TYPE _sinkerType, int remainCount)
    {
        var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
        sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
        sr.spriteName = _sinkerType.ToString().ToLower();
        var pos = bd.Position;
        pos.z -= 11;
        sr.transform.position = pos;
        JMFUtils.autoScale( sr.gameObject );

        // The autoScaled size is saved so it can be restored after the shrink, before the icon is
        // handed off.
        var scale = sr.transform.localScale;

        // The target lies three quarters of a cell against the drop direction. With Size 1 and a
        // direction of (0,-1), the icon moves 0.75 upward.
        pos = pos + GM.GetDropDirection(bd.dropDirection) * GM.Size *-0.75f;
        Tweener moveTween = HOTween.To(sr.transform, 0.3f, new TweenParms()
                     .Prop("position", pos ));  

        Tweener shrinkTween = HOTween.To(sr.transform, 0.3f, new TweenParms()
                     .Prop("localScale", new Vector3(0.5f,0.5f, 1 )));


        object[] param =  new object[]{ sr.gameObject, _sinkerType.ToString() };

        // Both 0.3 s tweens are inserted at time 0, so the move and the shrink run together and
        // this completion handler fires once after both.
        Sequence seq = new Sequence(new SequenceParms().OnComplete( () =>{
          sr.transform.Find("Fonduechoco").gameObject.SetActive(true);
          // remainCount was captured when counting. An over-target treasure splashes at its end
          // position and goes back to the pool instead of flying.
          if(remainCount>=0)
          {
            sr.transform.localScale = scale;

            MissionCollecting(param, ()=>{
              JMFRelay.FireOnCollectTreasureForDisplay(_sinkerType, remainCount);
            });

          }
          else
          {
            EffectManager.ins.SplashChocoEffect(sr.transform.position);
            BMPool.Abandon(sr.gameObject);
          }
        }));

        seq.Insert(0, moveTween);
        seq.Insert(0, shrinkTween);

        seq.Play();
    }
    
    #endregion


  /// <summary>
  /// colorIndex selects the counter in JewelMatchCounts, the target in numToGet and the sprite
  /// variant.
  /// </summary>
  public void CollectBlock(Board bd, PieceDefinition pd, int colorIndex)
  { 
    if(GM.CurrentLevel.isClearNormalBlockGame == false) 
      return;

    GM.JewelMatchCounts[colorIndex] += 1;
    int remainCount =     GM.CurrentLevel.numToGet[colorIndex] - GM.JewelMatchCounts[colorIndex];
    if(remainCount<0)
      return;

    var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
    sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
    sr.spriteName = bd.Piece.GetImageName(colorIndex);
    sr.transform.position = bd.Position;
    JMFUtils.autoScale( sr.gameObject );

    object[] param =  new object[]{ sr.gameObject,  sr.spriteName.ToUpper() };
    MissionCollecting(param, ()=>{
       JMFRelay.FireOnCollectJewel(colorIndex, remainCount); 
    });
  }

    public void CollectBoosterBlock(Board bd, PieceDefinition pd,  SJ_COMBINE_TYPE combineType)
    {
        if (GM.CurrentLevel.isCollectBoosterGame == false)
            return;

        var typeIndex = (int)combineType;
        GM.SpecialMatchCounts[typeIndex] += 1;
        var remainCount = GM.CurrentLevel.specialPieces[typeIndex] - GM.SpecialMatchCounts[typeIndex];

        if (remainCount < 0)
            return;

        var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");

        sr.transform.Find("Fonduechoco").gameObject.SetActive(false);

        sr.spriteName = MissionHelper.GetBoosterSpriteName(combineType);
        sr.transform.position = bd.Position;
        JMFUtils.autoScale(sr.gameObject);

        // The mission key is the enum name with a BOOSTER_ prefix, unlike the upper-cased sprite
        // names used for blockers and jewels.
        object[] param = new object[] { sr.gameObject, "BOOSTER_" + combineType };

        MissionCollecting(param, () => {
            JMFRelay.FireOnCollectSpecialJewel(combineType, remainCount);
        });
    }

  /// <summary>
  /// Same count-then-animate steps as CollectBlock, but placed at a world position rather than a
  /// board cell.
  /// </summary>
  public void CollectTwotwo(Vector3 pos)
  {
    if(GM.CurrentLevel.isTwoTwoGame == false) 
      return;

    GM.twotwoCount ++;
    int remainCount =     GM.CurrentLevel.twoTwoPieceCount - GM.twotwoCount;
    if(remainCount<0)
      return;

    var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
    sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
    sr.spriteName = "Twotwo";
    sr.transform.position = pos;
    JMFUtils.autoScale( sr.gameObject );

    object[] param =  new object[]{ sr.gameObject,  "TWOTWO" };
    MissionCollecting(param, ()=>{
      JMFRelay.onChangeRemainTwotwo(remainCount); 
    });
  }
  
  public void CollectFixedMultiBlocker(Vector3 pos)
  {
    if(GM.CurrentLevel.isClearFixedMultiBlocker == false) 
      return;

    GM.fixedMultiBlockerCount ++;
    int remainCount =     GM.CurrentLevel.fixedMultiBlockerTargetCount - GM.fixedMultiBlockerCount;
    if(remainCount<0)
      return;

    var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
    sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
    sr.spriteName = "obstacle_snow_01";
    sr.transform.position = pos;
    JMFUtils.autoScale( sr.gameObject );

    object[] param =  new object[]{ sr.gameObject,  MISSION_TYPE.FIXED_MULTI_BLOCKER.ToString() };
    MissionCollecting(param, ()=>{
      JMFRelay.onChangeRemainSnow(remainCount); 
    });
  }
  
  public void CollectChameleon(Board bd)
  {
    if(GM.CurrentLevel.isClearChameleonGame == false) 
      return;

    GM.ChameleonCount ++;
    int remainCount =     GM.CurrentLevel.chameleonTargetCount - GM.ChameleonCount;
    if(remainCount<0)
      return;

    var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
    sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
    sr.spriteName = "icon_goal_ch";
    sr.transform.position = bd.Position;
    JMFUtils.autoScale( sr.gameObject );

    object[] param =  new object[]{ sr.gameObject,  MISSION_TYPE.CHAMELEON.ToString() };
    MissionCollecting(param, ()=>{
       JMFRelay.FireOnChangeRemainChameleon(remainCount); 
    });
  }
  
  public void CollectMultiColorBlocker(Board bd)
  {
    if(GM.CurrentLevel.isClearMultiColorBlocker == false) 
      return;

    GM.multiColorBlockerMatchCount ++;
    int remainCount =     GM.CurrentLevel.multiColorBlockerTargetCount - GM.multiColorBlockerMatchCount;
    if(remainCount<0)
      return;

    var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
    sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
    // Asserts at least five active colours, because the sprite suffix is the colour count: six
    // colours give icon_goal_colorpie6.
    Debugger.Assert( GM.colorIndices.Count >= 5, "colorpie error - lv : "+GM.CurrentLevel.GlobalIndex );
    sr.spriteName = "icon_goal_colorpie"+GM.colorIndices.Count;
    sr.transform.position = bd.Position;
    JMFUtils.autoScale( sr.gameObject );

    object[] param =  new object[]{ sr.gameObject,  MISSION_TYPE.MULTI_COLOR_BLOCKER.ToString() };
    MissionCollecting(param, ()=>{
       JMFRelay.FireOnChangeRemainPie(remainCount); 
    });
  }
  

  public void CollectHiddenBlock(Board bd)
  {
    if(GM.CurrentLevel.isClearHiddenPiece == false)
      return; 

    GM.collectHiddenBlockCount ++;
    int remainCount =     GM.CurrentLevel.hiddnePieceTargetCount - GM.collectHiddenBlockCount;
    if(remainCount<0)
      return;

    // The sound plays only while the target has not yet been exceeded.
    BMSoundHelper.Play("yeti_attack");
    
    var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
    sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
    sr.spriteName = "hidden_block" ;
    sr.transform.position = bd.Position;
    JMFUtils.autoScale( sr.gameObject );

    object[] param =  new object[]{ sr.gameObject,  MISSION_TYPE.HIDDEN_BLOCK.ToString() };
    MissionCollecting(param, ()=>{
      JMFRelay.FireOnChangeRemainGold(remainCount); 
    });
  }
  

  public void CollectMovingMole(Vector3 pos)
  {
    if(GM.CurrentLevel.isMovingMoleGame == false) 
      return;

    GM.movingMoleCount ++;
    int remainCount =     GM.CurrentLevel.movingMoleTargetCount - GM.movingMoleCount;
    if(remainCount<0)
      return;

    var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
    sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
    sr.spriteName = "movingmole_closemouth";
    sr.transform.position = pos;
    JMFUtils.autoScale( sr.gameObject );
    
    object[] param =  new object[]{ sr.gameObject,  MISSION_TYPE.MOVING_MOLE.ToString() };
    MissionCollecting(param, ()=>{
      JMFRelay.onChangeRemainCocoaMarshmallow(remainCount); 
    });
  }
  #endregion

  #region Snow | Cake | CocoaMarsh | BurstCake | Cage |


  /// <summary>
  /// Nothing is counted here; progress is tracked by the caller, whose optional callback runs only
  /// if it is not null. The mission key defaults to BIG_BLOCKER and becomes CAGE for cage panels or
  /// BIG_BURST_BLOCKER for any of the four burst variants.
  /// </summary>
  public void AnimateGainETC(BoardPanel bp, string type, Action callback = null)
  {
    var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
    sr.transform.Find("Fonduechoco").gameObject.SetActive(false);

    sr.spriteName = GetSpriteName(type); 
    sr.transform.position = bp.Owner.Position;
    JMFUtils.autoScale( sr.gameObject );

    var etcType = MISSION_TYPE.BIG_BLOCKER;
    if(bp._myType == PANELTYPE.CAGE)
      etcType = MISSION_TYPE.CAGE;
    else if(bp._myType == PANELTYPE.BIG_BURST_BLOCKER_A ||
            bp._myType == PANELTYPE.BIG_BURST_BLOCKER_B ||
            bp._myType == PANELTYPE.BIG_BURST_BLOCKER_C ||
            bp._myType == PANELTYPE.BIG_BURST_BLOCKER_D )
        etcType = MISSION_TYPE.BIG_BURST_BLOCKER;

    object[] param =  new object[]{ sr.gameObject,  etcType.ToString()};
    MissionCollecting(param, ()=>{
       if(callback != null)
       {
         callback();
       }
    });

  }

  string GetSpriteName(string type)
  {
    // The type string must match exactly, and any other value yields an empty sprite name.
    string sprName = string.Empty;

    switch(type)
    {
      case "Snow" :
        sprName = "obstacle_snow_01" ;
        break;
      case "Cage" :
        sprName = "wire_cage" ;
        break;
      case "Cake" :
        sprName = "icon_goal_icecreamcake" ;
        break;
      case "CocoaMarshmallow" :
        sprName = "obj_cocoamellow_marsh3" ;
        break;
      case "BurstCake" :
        sprName = "icon_goal_burstcake" ;
        break;
    }

    return sprName;
  }

  /// <summary>
  /// The mission key is the caller's type string as given, and the sprite is always the gum icon.
  /// </summary>
  public void AnimateGainColorBlocker(BoardPanel bp, string type, Action callback = null)
  {
    var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
    sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
    sr.spriteName = "icon_goal_gum"; 
    sr.transform.position = bp.Owner.Position;
    JMFUtils.autoScale( sr.gameObject );
    object[] param =  new object[]{ sr.gameObject,  type};
    MissionCollecting(param, ()=>{
       if(callback != null)
       {
         callback();
       }
    });
  }

  /// <summary>
  /// remainCount is supplied by the caller, and nothing is counted here.
  /// </summary>
  public void CollectClimber(GamePiece gp, int remainCount)
  {
    var sr = BMPool.GetItem<tk2dSprite>("GainedMissionItem2");
    sr.transform.Find("Fonduechoco").gameObject.SetActive(false);
    sr.spriteName = "icon_goal_marsh"; 
    sr.transform.position = gp.Owner.Position;
    JMFUtils.autoScale( sr.gameObject );

    object[] param =  new object[]{ sr.gameObject,  MISSION_TYPE.CLIMBER.ToString()};
    MissionCollecting(param, ()=>{
       JMFRelay.FireOnChangeRemainPenguinForDisplay(remainCount);
    });
  }

  public void CollectUnderLayer(Board bd)
  {
    // Uses a Shaded pool item set to sprite 0 instead of the tk2dSprite icon, and its display
    // event carries no count.
    var sr = BMPool.GetItem<Shaded>("Shaded");
    sr.SetSprite(0);

    sr.transform.position = bd.Position;
    JMFUtils.autoScale( sr.gameObject );


    object[] param =  new object[]{ sr.gameObject,  MISSION_TYPE.UNDER_LAYER.ToString()};
    MissionCollecting( param, ()=>{
       JMFRelay.FireOnChangeRemainShadeForDisplay();
    });
  } 

  #endregion
}
