using System;
namespace Data
{
	public class Theme
	{
		public Episode[] episodes;

		// Set by Initialize: the theme's place in Root.themes, and the level and episode totals of
		// the themes before it.
		public int Index { get; private set; }
		public int LevelOffset { get; private set; }
		public int EpisodeOffset { get; private set; }

		public int LevelCount
		{
			get
			{
				int n = 0;
				for( int i = 0; i < episodes.Length; ++i )
				{
					n += episodes[i].levels.Length;
				}
				return n;
			}
		}

		public int StarCount
		{
			get
			{
				int n = 0;
				for( int i = 0; i < episodes.Length; ++i )
				{
					for( int j = 0; j < episodes[i].levels.Length; ++j )
					{
						n += episodes[i].levels[j].Star;
					}
				}
				return n;
			}
		}

		public int ClearedLevelCount
		{
			get
			{
				int n = 0;
				for( int i = 0; i < episodes.Length; ++i )
				{
					for( int j = 0; j < episodes[i].levels.Length; ++j )
					{
						if( episodes[i].levels[j].Cleared )
						{
							++n;
						}
					}
				}
				return n;
			}
		}

		// Numbers the levels on from levelOffset, in episode order: the first level of the theme
		// gets GlobalIndex levelOffset + 1.
		public void Initialize( int index, int levelOffset, int episodeOffset, Root root )
		{
			Index = index;
			LevelOffset = levelOffset;
			EpisodeOffset = episodeOffset;
			int n = levelOffset;
			for( int i = 0; i < episodes.Length; ++i )
			{
				for( int j = 0; j < episodes[i].levels.Length; ++j )
				{
					episodes[i].levels[j].Initialize( ++n, root );
				}
			}
		}
	}
}
