/*
 * Loads game data and an array of themes through protobuf, then gives totals across themes and
 * finds which theme or episode holds a level. Initialize must run after loading, because it gives
 * each theme its position, its starting level offset and its starting episode offset.
 */
using System;
using System.Linq;
using ProtoBuf;
using JsonFx.Json;
namespace Data
{
	[ProtoContract]
	public class Root
	{
		[ProtoMember( 1 )]
		public GameData gameData;

		[ProtoMember( 2 )]
		public Theme[] themes;

		public Theme currentTheme;

		public Root()
		{
		}

		public Theme GetThemeFromIndex( int idx )
		{
			int offset = 0;
			for( int i = 0; i < themes.Length; ++i )
			{
				offset += themes[i].LevelCount;
				// With themes of 5 and 3 levels, idx 5 returns the first theme and idx 6 the
				// second; any idx above 8 returns null.
				if( idx <= offset )
				{
					return themes[i];
				}
			}
			return null;
		}

		public int TotalStarCount
		{
			get
			{
				int n = 0;
				for( int i = 0; i < themes.Length; ++i )
				{
					n += themes[i].StarCount;
				}
				return n;
			}
		}

		public int TotalClearedLevelCount
		{
			get
			{
				int n = 0;
				for( int i = 0; i < themes.Length; ++i )
				{
					n += themes[i].ClearedLevelCount;
				}
				return n;
			}
		}

		[JsonIgnore]
		public int StraightWinCount
		{
			get { return gameData.record.StraightWinCount; }
			set
			{
				gameData.record.StraightWinCount = value;
				// Each assignment saves the record at once.
				gameData.SaveContext();
			}
		}

		public void Initialize()
		{
			int offset = 0;
			int offset_e = 0;
			for( int i = 0; i < themes.Length; ++i )
			{
				themes[i].Initialize( i, offset, offset_e, this );
				offset += themes[i].LevelCount;
				offset_e += themes[i].episodes.Length;
			}
		}

		public Episode GetEpisode( Theme cTheme, Level level )
		{
			if( cTheme == null )
			{
				return null;
			}
			for( int i = 0; i < cTheme.episodes.Length; ++i )
			{
				// Returns the first episode whose levels contain this level, or null if none does.
				if( cTheme.episodes[i].levels.Contains( level ) )
				{
					return cTheme.episodes[i];
				}
			}
			return null;
		}
	}
}
