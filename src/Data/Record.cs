using System;
using System.Collections.Generic;
namespace Data
{
	// The player's record: progress, item unlocks and the daily quest counters. GameData.SaveContext
	// saves it whole, and it is read back when the data loads.
	public class Record
	{
		// The highest global level number cleared so far (0 before the first clear). Levels are
		// cleared in order, so every level up to it is cleared.
		public int CurrentClearLevel { get; set; }

		// Stars earned per level: entry i is for the level with GlobalIndex i + 1; a level past the
		// end of the list has none.
		public List<int> LevelStars { get; set; }

		public int StraightWinCount { get; set; }
		public int BestCombo { get; set; }

		public bool HammerUnlocked { get; set; }
		public bool HoneyBrushUnlocked { get; set; }
		public bool HoneyStickUnlocked { get; set; }
		public bool MagicWandUnlocked { get; set; }
		public bool ChangeLollipopUnlocked { get; set; }
		public bool MysticPowderUnlocked { get; set; }

		public int Quest_YellowPieceCount { get; set; }
		public int Quest_UseXBreakerCount { get; set; }

		public Record()
		{
			LevelStars = new List<int>();
		}
	}
}
