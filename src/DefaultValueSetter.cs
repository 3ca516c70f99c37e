/*
 * Fills piece and panel definition objects with fixed gameplay defaults chosen by the object's
 * runtime type, so that callers can create a definition and then have its scores, behaviour flags,
 * timings and sprite names stamped in one call. Each method walks an if/else chain of `is` tests,
 * and the first matching type writes its values straight into the object passed in. A null
 * argument, or a type that no branch names, falls through every test and leaves the object
 * unchanged. Neither method keeps state between calls. The only engine call is the prefab load
 * made for two piece types.
 */
using UnityEngine;



/// <summary>
/// Holds no fields, so results depend only on the argument's type. A second call on the same object
/// writes the same values again, but it builds new image-name arrays and, where a trail prefab is
/// used, repeats the resource load.
/// </summary>
public static class 	DefaultValueSetter
{
	
	
	
	/// <summary>
	/// Every piece branch assigns the same sixteen members: two scores, eight flags, five timings
	/// and imageNames. Those members therefore never depend on what the object held before the
	/// call. Members outside that set, such as the trail prefab, are written only in the branches
	/// that name them. Because `is` also matches subclasses, a type placed below a branch for one
	/// of its base types would be caught by that earlier branch. When adding a type, put derived
	/// types above their bases.
	/// </summary>
	public static void SetPieceValue( PieceDefinition _pd){
		
		#region PIECE
		
		// NormalPiece is tested first, so a type derived from it would take these plain-block
		// values before reaching any later branch.
		if( _pd is NormalPiece){
			
			
			// createScore 0 with destroyScore 10 is the baseline that most plain colour pieces
			// repeat. The special pieces raise createScore, for example to 60 for line pieces and
			// 100 for bombs.
			_pd.createScore				= 0;
			_pd.destroyScore			= 10;
			
			// NormalPiece, PenguinPiece and GoldPiece are the only piece types left with
			// ignoreShuffle false. Every other branch sets it to true.
			_pd.isFallable				= true;
			_pd.isMatchable				= true;
			_pd.ignoreShuffle			= false;
			
			_pd.isDestroyable			= true;
			// isSlidableSide and hasPerformPower are set to false in every piece branch. No
			// default here turns either of them on.
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= true;
			_pd.hasPerformPower			= false;
			
			
			// All five timings are zero for the plain block. Branches that animate an effect raise
			// startDelay, sequenceDelay and effectTime instead.
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0;
			
			
			
			// Six names in the fixed order red, yellow, green, blue, purple, orange. Every later
			// six-entry colour list follows the same order, and ChameleonPiece reuses these exact
			// names. After the names, this branch loads "Prefabs/Trail2" into rainbowTail.
			// Resources.Load returns null when no asset has that path, and `as GameObject` yields
			// null when the asset is of another type, so rainbowTail can end up null.
			_pd.imageNames				= new string[]{	"block_red",
				"block_yellow",
				"block_green",
				"block_blue",
				"block_purple",
				"block_orange"	};
			
			(_pd as NormalPiece).rainbowTail = Resources.Load( "Prefabs/Trail2") as GameObject;
			
		#region HORIZONTAL
		}else if( _pd is HorizontalPiece){
			
			
			// Horizontal, vertical and two-by-two pieces all get createScore 60, which is between
			// the plain block's 0 and the bomb's 100.
			_pd.createScore				= 60;
			_pd.destroyScore			= 10;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= true;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= true;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			// The triple 0.1 / 0.1 / 0.7 for startDelay, sequenceDelay and effectTime is shared by
			// VerticalPiece, BombPiece, GravityUpPiece, PawPiece and LineCakePiece. When tuning
			// one of them, check whether the others should stay in step.
			_pd.startDelay				= 0.1f;
			_pd.sequenceDelay			= 0.1f;
			_pd.effectTime				= 0.7f;
			
			
			// Same colour order as the NormalPiece list, with an "h_" prefix.
			_pd.imageNames				= new string[]{	"h_red",
				"h_yellow",
				"h_green",
				"h_blue",
				"h_purple",
				"h_orange"	};
			
		#endregion
			
		#region VERITCAL
		}else if( _pd is VerticalPiece){
			
			// Identical to HorizontalPiece in every value. Only the "v_" image prefix differs.
			_pd.createScore				= 60;
			_pd.destroyScore			= 10;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= true;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= true;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0.1f;
			_pd.sequenceDelay			= 0.1f;
			_pd.effectTime				= 0.7f;
			
			
			_pd.imageNames				= new string[]{	"v_red",
				"v_yellow",
				"v_green",
				"v_blue",
				"v_purple",
				"v_orange"	};
			
		#endregion
			
		#region BOMB
		}else if( _pd is BombPiece){
			
			// BombPiece pays 100 on creation, the same as SpecialFive and XPiece. Apart from that
			// and its names, it copies HorizontalPiece's flags and timings.
			_pd.createScore				= 100;
			_pd.destroyScore			= 10;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= true;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= true;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0.1f;
			_pd.sequenceDelay			= 0.1f;
			_pd.effectTime				= 0.7f;
			
			
			_pd.imageNames				= new string[]{	"bomb_red",
				"bomb_yellow",
				"bomb_green",
				"bomb_blue",
				"bomb_purple",
				"bomb_orange"	};
			
		#endregion

		#region 5
		}else if( _pd is SpecialFive){
			
			// SpecialFive is the only piece set with hasMatchCondition true and isMatchable false
			// together. Every other branch that enables a match condition also sets isMatchable
			// true.
			_pd.createScore				= 100;
			_pd.destroyScore			= 10;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= true;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			// At 0.5, this is the longest startDelay among the pieces, five times the 0.1 used by
			// the line pieces. The 0.05 step matches XPiece and the rainbow variants.
			_pd.startDelay				= 0.5f;
			_pd.sequenceDelay			= 0.05f;
			_pd.effectTime				= 0.15f;
			
			
			// Single sprite name, not a colour list. As with NormalPiece, the branch then loads
			// "Prefabs/Trail2" into rainbowTail, which can be null if the asset is missing or is
			// not a GameObject.
			_pd.imageNames				= new string[]{	"rainbow"	};
			
			(_pd as SpecialFive).rainbowTail = Resources.Load( "Prefabs/Trail2") as GameObject;
			
		#endregion
			
		#region BLOCKER
		}else if( _pd is IcePopPiece){
			
			// IcePopPiece, IcecreamConePiece, CollectPenguinPiece, Collect04Piece and
			// Collect05Piece share one pattern: createScore 0, destroyScore 500, falling allowed,
			// and neither matchable nor destroyable. Their images are "sinker_1" through
			// "sinker_5".
			_pd.createScore				= 0;
			_pd.destroyScore			= 500;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= false;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			// effectTime 0.15 here. IcecreamConePiece is the one member of its group with 0.
			_pd.effectTime				= 0.15f;
			
			
			_pd.imageNames				= new string[]{	"sinker_1"	};
			
		}else if( _pd is IcecreamConePiece){
			
			_pd.createScore				= 0;
			_pd.destroyScore			= 500;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= false;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			// Written as 0.0f, this equals the 0 used elsewhere. It is the only sinker-style piece
			// with no effect time.
			_pd.effectTime				= 0.0f;
			
			
			_pd.imageNames				= new string[]{	"sinker_2"	};
			
		}else if( _pd is TimeBombPiece){
			
			// TimeBombPiece stays matchable but sets hasMatchCondition false. Its destroyScore of
			// 120 is unique among the pieces.
			_pd.createScore				= 0;
			_pd.destroyScore			= 120;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= true;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0.15f;
			
			
			_pd.imageNames				= new string[]{	"movebomb_red", "movebomb_yellow", "movebomb_green", "movebomb_blue", "movebomb_purple", "movebomb_orange"	};
			
		}else if( _pd is SpiralSnowPiece){
			
			// isSplashHitable is true only for SpiralSnowPiece, both jollyfish pieces,
			// ChocolateCaramelPiece, SugarCookiePiece and CocoaMarshmallowPiece. All of them have
			// all-zero timings, and all but CocoaMarshmallowPiece pay 50 when destroyed.
			_pd.createScore				= 0;
			_pd.destroyScore			= 50;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= true;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0;
			
			
			_pd.imageNames				= new string[]{	"default_blocker"	};
			
		#endregion
			
			
		#region FROZEN OBJECT
		}else if( _pd is PenguinPiece){
			
			_pd.createScore				= 0;
			_pd.destroyScore			= 10;
			
			// PenguinPiece and GoldPiece are the only piece types with isFallable false. Both also
			// keep ignoreShuffle false and isDestroyable false.
			_pd.isFallable				= false;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= false;
			
			_pd.isDestroyable			= false;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0;
			
			
			// Six names in the shared colour order, although these put the colour first instead of
			// using a prefix.
			_pd.imageNames				= new string[]{	"RedPenguin", "YellowPenguin", "GreenPenguin", "BluePenguin", "PurplePenguin", "OrangePenguin"	};
			
			
		}else if( _pd is MysteryPiece){
			
			_pd.createScore				= 0;
			_pd.destroyScore			= 10;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= true;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			// The 0.3 destroyStartDelay is the largest one set. The only other nonzero value is
			// TwotwoPiece's 0.1.
			_pd.destroyStartDelay		= 0.3f;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0.15f;
			
			
			_pd.imageNames				= new string[]{	"random_red", "random_yellow", "random_green", "random_blue", "random_purple", "random_orange"	};
			
		}else if( _pd is ChameleonPiece){
			
			// ChameleonPiece is the only piece whose createScore and destroyScore are both zero.
			_pd.createScore				= 0;
			_pd.destroyScore			= 0;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= true;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0.15f;
			
			
			// These are the same six names as NormalPiece, so the two types share sprites.
			_pd.imageNames				= new string[]{	"block_red", "block_yellow", "block_green", "block_blue", "block_purple", "block_orange"	};

		}else if( _pd is XPiece){
			
			// XPiece pays 100 on creation and uses 0.15 / 0.05 / 0.15 timings. RainbowBombPiece,
			// RainbowXPiece and TwotwoPiece repeat these timings.
			_pd.createScore				= 100;
			_pd.destroyScore			= 10;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= true;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= true;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0.15f;
			_pd.sequenceDelay			= 0.05f;
			_pd.effectTime				= 0.15f;
			
			
			_pd.imageNames				= new string[]{	"x_red",
				"x_yellow",
				"x_green",
				"x_blue",
				"x_purple",
				"x_orange"	};
			
			
		}	else if( _pd is CollectPenguinPiece){
			
			// A member of the 500-point, non-destroyable group described at IcePopPiece, with its
			// own sinker sprite.
			_pd.createScore				= 0;
			_pd.destroyScore			= 500;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= false;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0.15f;
			
			
			_pd.imageNames				= new string[]{	"sinker_3"	};

		}	else if( _pd is JollyfishPiece){
			
			// JollyfishPiece and Jollyfish2Piece have identical values apart from their image
			// names.
			_pd.createScore				= 0;
			_pd.destroyScore			= 50;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= true;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0;
			
			
			_pd.imageNames				= new string[]{	"multi_blocker_1"	};


		}	else if( _pd is RainbowBombPiece){
			
			// Unlike BombPiece, the rainbow bomb pays nothing on creation, is not matchable and
			// has no match condition. It pays 20 when destroyed.
			_pd.createScore				= 0;
			_pd.destroyScore			= 20;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0.15f;
			_pd.sequenceDelay			= 0.05f;
			_pd.effectTime				= 0.15f;
			
			
			// Single name, so there is no colour indexing for this piece.
			_pd.imageNames				= new string[]{	"bomb_rainbow"	};	
			
			
			
			}	else if( _pd is RainbowXPiece){
			
			// RainbowXPiece copies RainbowBombPiece value for value. Only the image differs.
			_pd.createScore				= 0;
			_pd.destroyScore			= 20;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0.15f;
			_pd.sequenceDelay			= 0.05f;
			_pd.effectTime				= 0.15f;
			
			
			_pd.imageNames				= new string[]{	"x_rainbow"	};	
			
			
			}	else if( _pd is Collect04Piece){
			
			// Collect04Piece and Collect05Piece copy the 500-point collect pattern. They differ
			// only in the sinker number.
			_pd.createScore				= 0;
			_pd.destroyScore			= 500;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= false;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0.15f;
			
			
			_pd.imageNames				= new string[]{	"sinker_4"	};	
			
			
			} else if( _pd is Collect05Piece){
			
			_pd.createScore				= 0;
			_pd.destroyScore			= 500;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= false;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0.15f;
			
			
			_pd.imageNames				= new string[]{	"sinker_5"	};	
			
			
			} else if( _pd is Jollyfish2Piece){
			
			// Same values as JollyfishPiece. Only the sprite name differs.
			_pd.createScore				= 0;
			_pd.destroyScore			= 50;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= true;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0;
			
			
			_pd.imageNames				= new string[]{	"multi_blocker_2"	};	
			
			
			
			}	else if( _pd is ChocolateCaramelPiece){
			
			// ChocolateCaramelPiece and SugarCookiePiece are splash-hitable 50-point blockers
			// whose values match SpiralSnowPiece exactly.
			_pd.createScore				= 0;
			_pd.destroyScore			= 50;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= true;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0;
			
			
			_pd.imageNames				= new string[]{	"increaser_holder"	};	
			
			
			
			}	else if( _pd is SugarCookiePiece){
			
			// Identical to ChocolateCaramelPiece apart from the single image name.
			_pd.createScore				= 0;
			_pd.destroyScore			= 50;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= true;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0;
			
			
			_pd.imageNames				= new string[]{	"changertonormalblock"	};	
			
			
			
			}	else if( _pd is GlazedPiece){
			
			// GlazedPiece keeps NormalPiece's 0/10 scores and matchability. It differs in
			// ignoreShuffle true, hasMatchCondition false and effectTime 0.15.
			_pd.createScore				= 0;
			_pd.destroyScore			= 10;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= true;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0.15f;
			
			
			_pd.imageNames				= new string[]{	"extralife_red", "extralife_yellow", "extralife_green", "extralife_blue", "extralife_purple", "extralife_orange"	};	
			
			
			
			}	else if( _pd is GoldPiece){
			
			// GoldPiece is fixed in place: not fallable, matchable or destroyable, and left out of
			// shuffles. Its 500 destroyScore matches the collect pieces.
			_pd.createScore				= 0;
			_pd.destroyScore			= 500;
			
			_pd.isFallable				= false;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= false;
			
			_pd.isDestroyable			= false;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0.15f;
			
			
			_pd.imageNames				= new string[]{	string.Empty	};	
			
			
			}	else if( _pd is Boss4Piece){
			
			_pd.createScore				= 0;
			// At 5000, this is the largest piece destroyScore, 500 times the plain block's 10.
			_pd.destroyScore			= 5000;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= false;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= false;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0;
			
			
			// Four names rather than six, so the colour order used elsewhere does not apply to
			// this list.
			_pd.imageNames				= new string[]{	
				"boss_1", "boss_2", "boss_3", "boss_4"
			};	
			

			}	else if( _pd is CocoaMarshmallowPiece){
			
			_pd.createScore				= 0;
			// CocoaMarshmallowPiece is the splash-hitable blocker that pays 100 instead of 50.
			_pd.destroyScore			= 100;
			
			_pd.isFallable				= true;
			_pd.isMatchable				= false;
			_pd.ignoreShuffle			= true;
			
			_pd.isDestroyable			= true;
			_pd.isSlidableSide			= false;
			_pd.isSplashHitable			= true;
			
			_pd.hasMatchCondition		= false;
			_pd.hasPerformPower			= false;
			
			
			_pd.retainmentTime			= 0;
			_pd.destroyStartDelay		= 0;
			_pd.startDelay				= 0;
			_pd.sequenceDelay			= 0;
			_pd.effectTime				= 0;
			
			
			// Four named states, not colours. Code reading this list should not expect six
			// entries.
			_pd.imageNames				= new string[]{	
				"movingmole_hole",
				"movingmole_field",
				"movingmole_closemouth",
				"movingmole_openmouth"
			};	
			

			}	else if( _pd is TwotwoPiece){
				
				_pd.createScore				= 60;
				_pd.destroyScore			= 10;
				
				_pd.isFallable				= true;
				_pd.isMatchable				= true;
				_pd.ignoreShuffle			= true;
				
				_pd.isDestroyable			= true;
				_pd.isSlidableSide			= false;
				_pd.isSplashHitable			= false;
				
				_pd.hasMatchCondition		= true;
				_pd.hasPerformPower			= false;
				
				
				// TwotwoPiece is the only piece with a nonzero retainmentTime (0.1). It is also
				// one of two pieces with a nonzero destroyStartDelay.
				_pd.retainmentTime			= 0.1f;
				_pd.destroyStartDelay		= 0.1f;
				_pd.startDelay				= 0.15f;
				_pd.sequenceDelay			= 0.05f;
				_pd.effectTime				= 0.15f;
				
				
				_pd.imageNames				= new string[]{	"twotwo_red", "twotwo_yellow", "twotwo_green", "twotwo_blue", "twotwo_purple", "twotwo_orange"	};	
				
				
			}	else if( _pd is GravityUpPiece){
				
				_pd.createScore				= 0;
				// GravityUpPiece pays 90 when destroyed and otherwise matches PawPiece's flags and
				// 0.1 / 0.1 / 0.7 timings.
				_pd.destroyScore			= 90;
				
				_pd.isFallable				= true;
				_pd.isMatchable				= true;
				_pd.ignoreShuffle			= true;
				
				_pd.isDestroyable			= true;
				_pd.isSlidableSide			= false;
				_pd.isSplashHitable			= false;
				
				_pd.hasMatchCondition		= false;
				_pd.hasPerformPower			= false;
				
				
				_pd.retainmentTime			= 0;
				_pd.destroyStartDelay		= 0;
				_pd.startDelay				= 0.1f;
				_pd.sequenceDelay			= 0.1f;
				_pd.effectTime				= 0.7f;
				
				
				// The trailing comma after the last name adds no element, so the array still holds
				// six entries in the shared colour order.
				_pd.imageNames				= new string[]{	
																"gravityUp_red",
																"gravityUp_yellow",
																"gravityUp_green",
																"gravityUp_blue",
																"gravityUp_purple",
																"gravityUp_orange",
					
				};	
				
				
				}	else if( _pd is PawPiece){
					
					_pd.createScore				= 0;
					// PawPiece and LineCakePiece carry the same values, with destroyScore 100.
					// Only their image names differ.
					_pd.destroyScore			= 100;
					
					_pd.isFallable				= true;
					_pd.isMatchable				= true;
					_pd.ignoreShuffle			= true;
					
					_pd.isDestroyable			= true;
					_pd.isSlidableSide			= false;
					_pd.isSplashHitable			= false;
					
					_pd.hasMatchCondition		= false;
					_pd.hasPerformPower			= false;
					
					
					_pd.retainmentTime			= 0;
					_pd.destroyStartDelay		= 0;
					_pd.startDelay				= 0.1f;
					_pd.sequenceDelay			= 0.1f;
					_pd.effectTime				= 0.7f;
					
					
					_pd.imageNames				= new string[]{	
						"mover_red",
						"mover_yellow",
						"mover_green",
						"mover_blue",
						"mover_purlpe",
						"mover_orange"
						
					};	
					
					
			}	else if( _pd is LineCakePiece){
					
					_pd.createScore				= 0;
					// Same values as PawPiece. The final branch in the chain: any piece type not
					// matched by now keeps its existing values.
					_pd.destroyScore			= 100;
					
					_pd.isFallable				= true;
					_pd.isMatchable				= true;
					_pd.ignoreShuffle			= true;
					
					_pd.isDestroyable			= true;
					_pd.isSlidableSide			= false;
					_pd.isSplashHitable			= false;
					
					_pd.hasMatchCondition		= false;
					_pd.hasPerformPower			= false;
					
					
					_pd.retainmentTime			= 0;
					_pd.destroyStartDelay		= 0;
					_pd.startDelay				= 0.1f;
					_pd.sequenceDelay			= 0.1f;
					_pd.effectTime				= 0.7f;
					
					
					_pd.imageNames				= new string[]{	
						"squid_Red",
						"squid_Yellow",
						"squid_Green",
						"squid_Blue",
						"squid_Purlpe",
						"squid_Orang"
						
					};	
					

		}
		
		
		
		
		
		
		
		#endregion
		
		#endregion
		
	}




	/// <summary>
	/// Works like SetPieceValue, but each panel branch assigns only five members: isFront,
	/// hasNoSkin, hasDefaultPanel, destroyScore and imageNames. No assets are loaded. The first
	/// `is` match wins, so a derived panel type must sit above its base, and null or unknown types
	/// are left untouched.
	/// </summary>
	public static void SetPanelValue( PanelDefinition  _pd){
		
		#region PANEL
		
		#region INVISIBLE PANELS
		// BasicPanel is the only panel with both hasNoSkin and hasDefaultPanel true.
		if( _pd is BasicPanel){
			
			_pd.isFront					= false;
			_pd.hasNoSkin				= true;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 50;
			
			// The entry is the four-letter text "null", not a null reference. The array has length
			// one, unlike the zero-length arrays used by several panels below.
			_pd.imageNames				= new string[]{	"null"	};

			
		}else if( _pd is EmptyPanel){
			
			_pd.isFront					= false;		//normal panel default
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= false;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"default_panel"	};

			
			
		}else if(_pd is InvisibleObstructionPanel){
			
			// InvisibleObstructionPanel shares hasNoSkin true with BasicPanel but has no default
			// panel and pays nothing.
			_pd.isFront					= false;
			_pd.hasNoSkin				= true;
			_pd.hasDefaultPanel			= false;
			
			_pd.destroyScore			= 0;
			
			// Zero-length array, so no image name is available for this panel type.
			_pd.imageNames				= new string[]{};


			
		#endregion
		
		#region FRONT  CREATOR
		
		}else if( _pd is CreatorPanel){
			
			// CreatorPanel and CreatorPiecePanel sit in front but have hasDefaultPanel false. The
			// typed creator panels further down set it to true.
			_pd.isFront					= true;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= false;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"null"	};
			
		
		
		}else if( _pd is CreatorPiecePanel){

			// Same values as CreatorPanel, including the one-entry "null" name list.
			_pd.isFront					= true;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= false;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"null"	};
			
			
		
		}else if( _pd is FrostPanel){
			
			// FrostPanel is a front panel with a default panel underneath. Its two images differ
			// only in their numeric suffix.
			_pd.isFront					= true;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 50;
			
			_pd.imageNames				= new string[]{
				"covered_blocker_1",
				"covered_blocker_2"
			};
			
		
		}else if( _pd is SnowPanel){
			
			// Six numbered images rather than colours, so the colour order used for pieces does
			// not apply here.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 50;
			
			_pd.imageNames				= new string[]{	"fixed_multi_blocker_1", "fixed_multi_blocker_2",
				"fixed_multi_blocker_3", "fixed_multi_blocker_4",
				"fixed_multi_blocker_5", "fixed_multi_blocker_6"	};
		
		}else if( _pd is CaramelPanel){
			
			// CaramelPanel pays 100, double the 50 most destructible panels pay. It has three
			// numbered images.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 100;
			
			_pd.imageNames				= new string[]{	"increaser_1", "increaser_2", "increaser_3"	};

		
		}else if( _pd is LockedPanel){
			
			// LockedPanel pays 60, between the 50 of Frost and Snow and CagePanel's 90.
			_pd.isFront					= true;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 60;
			
			_pd.imageNames				= new string[]{	"lock"	};
		
		
		}else if( _pd is CagePanel){
			
			// CagePanel is a front panel with three images and the 90-point reward.
			_pd.isFront					= true;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 90;
			
			_pd.imageNames				= new string[]{
				"cage_1",
				"cage_2",
				"cage_3"
			};
		
		}else if( _pd is FactoryPanel){

			// FactoryPanel is a back panel with a default panel and no score.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"increaser_creator"	};

		
			
		}else if( _pd is CavePanel){

			// CavePanel has the same flags and score as FactoryPanel. Only its image differs.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"boss_bg_1"	};

		
			
		}else if( _pd is CreatorBombPanel){

			// CreatorBombPanel, CreatorSpiralPanel, CreatorIcecreamPanel and the three combined
			// creator panels share one pattern: front, with a default panel, 0 points and one
			// creator sprite.
			_pd.isFront					= true;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"movebomb_creator"	};

		
			
		}else if( _pd is CreatorSpiralPanel){

			// Same pattern as CreatorBombPanel, with a different single image.
			_pd.isFront					= true;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"sinker_creator"	};

		
		}else if( _pd is CreatorIcecreamPanel){

			// Same pattern as the other typed creator panels.
			_pd.isFront					= true;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"blocker_creator"	};

		
		}else if( _pd is CreatorSpiralBombPanel){

			// Combined creator panel, with the same values as the single-type creators.
			_pd.isFront					= true;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"blocker_n_movebomb_creator"	};

		
			
		}else if( _pd is CreatorIcecreamBombPanel){

			// Combined creator panel, with the same values as the single-type creators.
			_pd.isFront					= true;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"sinker_n_movebomb_creator"	};

		
			
		}else if( _pd is CreatorIcecreamSpiralPanel){

			// Combined creator panel, with the same values as the single-type creators.
			_pd.isFront					= true;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"sinker_n_blocker_creator"	};

			
		}else if( _pd is CakePanelA){
			
			// CakePanelA through CakePanelD differ only in the letter inside their three image
			// names: a base name followed by "_1" and "_2" variants, all worth 50.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 50;
			
			_pd.imageNames				= new string[]{
				"big_blocker_a", "big_blocker_a_1", "big_blocker_a_2"	};
			
			
		}else if( _pd is CakePanelB){
			
			// Same values as CakePanelA, with "b" names.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 50;
			
			_pd.imageNames				= new string[]{
				"big_blocker_b", "big_blocker_b_1", "big_blocker_b_2"	};
			
			
		}else if( _pd is CakePanelC){
			
			// Same values as CakePanelA, with "c" names.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 50;
			
			_pd.imageNames				= new string[]{
				"big_blocker_c", "big_blocker_c_1", "big_blocker_c_2"	};
			
			
		}else if( _pd is CakePanelD){
			
			// Same values as CakePanelA, with "d" names.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 50;
			
			_pd.imageNames				= new string[]{
				"big_blocker_d", "big_blocker_d_1", "big_blocker_d_2"	};
			
			
		}else if( _pd is BurstCakePanelA){
			
			// The burst cake panels A through D repeat the cake pattern with "big_burst_blocker"
			// names and 50 points each.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 50;
			
			_pd.imageNames				= new string[]{
				"big_burst_blocker_a", "big_burst_blocker_a_1", "big_burst_blocker_a_2"	};
			
			
		}else if( _pd is BurstCakePanelB){
			
			// Same as BurstCakePanelA, with "b" names.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 50;
			
			_pd.imageNames				= new string[]{
				"big_burst_blocker_b", "big_burst_blocker_b_1", "big_burst_blocker_b_2"	};
			
			
		}else if( _pd is BurstCakePanelC){
			
			// Same as BurstCakePanelA, with "c" names.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 50;
			
			_pd.imageNames				= new string[]{
				"big_burst_blocker_c", "big_burst_blocker_c_1", "big_burst_blocker_c_2"	};
			
			
		}else if( _pd is BurstCakePanelD){
			
			// Same as BurstCakePanelA, with "d" names.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 50;
			
			_pd.imageNames				= new string[]{
				"big_burst_blocker_d", "big_burst_blocker_d_1", "big_burst_blocker_d_2"	};
			
			
		}else if( _pd is ColorIcingPanel){

			// ColorIcingPanel pays 100. Its six names follow the red, yellow, green, blue, purple,
			// orange order used by the piece colour lists.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 100;
			
			_pd.imageNames				= new string[]{	"color_match_blocker_red",		"color_match_blocker_yellow",
				"color_match_blocker_green",	"color_match_blocker_blue",
				"color_match_blocker_purple",	"color_match_blocker_orange"	};			

			
		}else if( _pd is ColorChangerPanel){

			// ColorChangerPanel is a back panel with a default panel, 0 points and a single
			// sprite.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"color_changer"	};
		
			
		}else if( _pd is ColorPie5){

			// ColorPie5 pays 5000 and ColorPie6 pays 6000, the two highest panel scores. Both use
			// the "null" placeholder name.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 5000;
			
			_pd.imageNames				= new string[]{	"null"	};			

			
		}else if( _pd is ColorPie6){

			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 6000;
			
			_pd.imageNames				= new string[]{	"null"	};		
			

			
		}else if( _pd is LavaCakePlatePanel){

			// LavaCakePlatePanel has the same flags as ColorPie5 but pays nothing.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"null"	};		
			

			
		}else if( _pd is SwitchPanel){

			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			// Six names in the shared colour order, with a "position_switcher_" prefix.
			_pd.imageNames				= new string[]{	"position_switcher_red", 	    "position_switcher_yellow",
				"position_switcher_green", 	    "position_switcher_blue",
				"position_switcher_purple", 	"position_switcher_orange"	};
			
		}else if( _pd is CreatorPieceGlassPanel){

			// Unlike the other creator panels with images, CreatorPieceGlassPanel is not a front
			// panel.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"fixed_block_creator"	};
		
			
		}else if( _pd is PancakeFountainPlatePanel){

			// PancakeFountainPlatePanel pays 50 but has only the "null" placeholder name.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 50;
			
			_pd.imageNames				= new string[]{	"null"	};			

			
		}else if( _pd is GlazerPanel){

			// GlazerPanel is a back panel with a default panel, 0 points and one sprite.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"double_life_panel"	};		
			

			
		}else if( _pd is JamJarPanel){

			// JamJarPanel has the same flags and score as GlazerPanel, with its own single sprite.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"JamJar"	};		
			

			
		}else if( _pd is LockedChestPanel){

			// LockedChestPanel, StarFruitTreePanel and the chest-key and macaroon creator panels
			// set all three flags false, pay 0 and get zero-length name arrays.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= false;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	}; 		
			

			
		}else if( _pd is StarFruitTreePanel){

			// Same values as LockedChestPanel.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= false;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	};
		
			
		}else if( _pd is LandPanel){

			// LandPanel is the only front panel here that pays 50, apart from FrostPanel.
			_pd.isFront					= true;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 50;
			
			_pd.imageNames				= new string[]{	"HiddenBlockCover"	};
			

			
		}else if( _pd is BossWitchPanel){

			// BossWitchPanel and Boss1Panel through Boss6Panel receive identical values and the
			// same single background name. Changing one boss background means editing each branch.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"yeti_bg_01"	};			

			
		}else if( _pd is Boss1Panel){

			// Same values as BossWitchPanel.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"yeti_bg_01"	};	

		}else if( _pd is Boss2Panel){

			// Same values as BossWitchPanel.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"yeti_bg_01"	};	

		}else if( _pd is Boss3Panel){

			// Same values as BossWitchPanel.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"yeti_bg_01"	};	

		}else if( _pd is Boss4Panel){

			// Same values as BossWitchPanel.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"yeti_bg_01"	};	

		}else if( _pd is Boss5Panel){

			// Same values as BossWitchPanel.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"yeti_bg_01"	};	

		}else if( _pd is Boss6Panel){

			// Same values as BossWitchPanel.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"yeti_bg_01"	};	

			
		}else if( _pd is CreatorChestKeyPanel){

			// CreatorChestKeyPanel has all flags false, 0 points and an empty name array, like
			// LockedChestPanel.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= false;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	};		

			
		}else if( _pd is CreatorBombChestKeyPanel){
			

			// Same values as CreatorChestKeyPanel.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= false;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	};	

		}else if( _pd is CreatorMacaroonPanel){
			
			
			// CreatorMacaroonPanel and its icecream and bomb variants match the chest-key creator
			// values exactly.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= false;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	};	
			
			
			
		}else if( _pd is CreatorMacaroonIcecreamPanel){
			
			
			// Same values as CreatorMacaroonPanel.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= false;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	};	
			
			
			
		}else if( _pd is CreatorMacaroonBombPanel){
			
			
			// Same values as CreatorMacaroonPanel.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= false;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	};	
			
		
		}else if( _pd is CookieCutterPanel){
			
			
			// At 10, CookieCutterPanel has the smallest nonzero panel score.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= true;
			
			_pd.destroyScore			= 10;
			
			_pd.imageNames				= new string[]{	"CookieCutter"	};	
		
		}else if( _pd is PortalA){
			
			// PortalA and PortalB have identical values: no default panel, 0 points and the "null"
			// placeholder. This is the last branch, so unmatched panel types are left unchanged.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= false;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"null"	};
			
			
		}else if( _pd is PortalB){
			
			// Same values as PortalA.
			_pd.isFront					= false;
			_pd.hasNoSkin				= false;
			_pd.hasDefaultPanel			= false;
			
			_pd.destroyScore			= 0;
			
			_pd.imageNames				= new string[]{	"null"	};
		}
		
		#endregion	//PANELS

		
			
		#endregion	
		
	}
	
	

}
