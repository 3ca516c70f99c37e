using System;
namespace Data
{
	// One level as the data file gives it. Goal arrays are indexed by type (numToGet by colour in
	// the order red, yellow, green, blue, purple, orange); scoreToReach holds the one-, two- and
	// three-star scores. Arrays a level does not use stay null.
	public class Level
	{
		public int[] blockers;
		public int[] numToGet;
		public int[] sinkers;
		public int[] sinkerGoal;
		public int[] specialPieces;
		public int[] scoreToReach;
		public int[] dropDirections;
		public PuzzleControl.Info[] puzzleInfos;

		// The board: nine rows from the top, each nine tokens split by spaces (GameManager.BuildCell
		// reads them); null gives a full board of random normal pieces.
		public string[] layout;
		// How many piece colours come at random (the first of red, yellow, green, blue, purple,
		// orange); 0 means all six.
		public int colorCount;
		// The moves the level starts with.
		public int allowedMoves;

		public int chameleonTargetCount;
		public int climberTargetCount;
		public int fixedMultiBlockerTargetCount;
		public int hiddnePieceTargetCount;
		public int movingMoleTargetCount;
		public int multiColorBlockerTargetCount;
		public int twoTwoPieceCount;

		public int collectedBlockForSpecialOffer;
		public int howManyTargetBlockForSpecialOffer;
		public int specialOfferBlock;
		public int specialOfferBlockCreateCnt;
		public int[] specialOfferReceiveCells;
		public bool specialOfferReceiveListLoop;

		public bool isBossGame;
		public bool isClearBigBlokcerGame;
		public bool isClearBlockerGame;
		public bool isClearCageGame;
		public bool isClearChameleonGame;
		public bool isClearClimberGame;
		public bool isClearColorMatchBlocker;
		public bool isClearFixedMultiBlocker;
		public bool isClearHiddenPiece;
		public bool isClearIncreaserGame;
		public bool isClearMoveBombGame;
		public bool isClearMultiColorBlocker;
		public bool isClearNormalBlockGame;
		public bool isClearRandomChangerGame;
		public bool isClearUnderLayerGame;
		public bool isCollectBoosterGame;
		public bool isCollectSinkerGame;
		public bool isMovingMoleGame;
		public bool isPawsuseLevel;
		public bool isReverseGravityUseLevel;
		public bool isSpecialItemOfferGame;
		public bool isTwoTwoGame;

		Root root;

		// The level's number across all themes, from 1 (set by Theme.Initialize).
		public int GlobalIndex { get; private set; }

		// Playable: cleared already, or the next one after the last cleared.
		public bool Opened
		{
			get { return GlobalIndex <= root.gameData.record.CurrentClearLevel + 1; }
		}

		public bool Cleared
		{
			get { return GlobalIndex <= root.gameData.record.CurrentClearLevel; }
		}

		public int Star
		{
			get
			{
				var stars = root.gameData.record.LevelStars;
				return stars != null && GlobalIndex <= stars.Count ? stars[GlobalIndex - 1] : 0;
			}
		}

		internal void Initialize( int globalIndex, Root root )
		{
			GlobalIndex = globalIndex;
			this.root = root;
		}
	}
}
