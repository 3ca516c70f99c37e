/*
 * Checks the data model held by DataContainer<Root>: theme lookup by one-based level number,
 * totals read from the record, theme offsets, a saved win count and the daily quests' progress
 * strings. Each test begins with Fresh, so values it writes on the record start again from the
 * loaded data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data;
using UnityEngine;
using Xunit;

public class DataTests
{
	// A fresh start: empty engine and PlayerPrefs, the data file loaded again.
	static Root Fresh()
	{
		Engine.Reset();
		DataContainer<Root>.Reload();
		return DataContainer<Root>.Data;
	}

	[Fact]
	public void GetThemeFromIndex_IsOneBasedOverRunningTotals()
	{
		var root = Fresh();
		// Level numbers are one-based over running totals: if theme 0 held 10 levels, 10 would map
		// to theme 0, 11 to theme 1, and total + 1 gives null.
		int first = root.themes[0].LevelCount;
		int total = root.themes.Sum( t => t.LevelCount );
		Assert.Same( root.themes[0], root.GetThemeFromIndex( 1 ) );
		Assert.Same( root.themes[0], root.GetThemeFromIndex( first ) );
		Assert.Same( root.themes[1], root.GetThemeFromIndex( first + 1 ) );
		Assert.Same( root.themes.Last(), root.GetThemeFromIndex( total ) );
		Assert.Null( root.GetThemeFromIndex( total + 1 ) );
	}

	[Fact]
	public void Totals_AndGetEpisode_SpanTheThemes()
	{
		var root = Fresh();
		root.gameData.record.CurrentClearLevel = 12;
		// Twelve cleared levels; ten 3s plus 2 and 1 make 33 stars.
		root.gameData.record.LevelStars = new List<int> { 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 2, 1 };
		Assert.Equal( 12, root.TotalClearedLevelCount );
		Assert.Equal( 33, root.TotalStarCount );

		var level = root.themes[1].episodes[1].levels[2];
		// GetEpisode searches only the theme it is given, so the wrong theme or null gives null.
		Assert.Same( root.themes[1].episodes[1], root.GetEpisode( root.themes[1], level ) );
		Assert.Null( root.GetEpisode( root.themes[0], level ) );
		Assert.Null( root.GetEpisode( null, level ) );
	}

	[Fact]
	public void StraightWinCount_SetSaves_AndANewStartReadsItBack()
	{
		string file = Path.Combine( Path.GetTempPath(), "datatests-" + Guid.NewGuid() + ".json" );
		try
		{
			Fresh();
			// The path is set after Fresh, so the value 4 goes to this temp file.
			PlayerPrefs.FilePath = file;
			DataContainer<Root>.Data.StraightWinCount = 4;

			// After the second Fresh the count reads 0 until PlayerPrefs points back at the file
			// and the data is reloaded.
			Fresh();
			Assert.Equal( 0, DataContainer<Root>.Data.StraightWinCount );
			PlayerPrefs.FilePath = file;
			DataContainer<Root>.Reload();
			Assert.Equal( 4, DataContainer<Root>.Data.StraightWinCount );
		}
		finally
		{
			// The finally block deletes the file even when an assertion fails.
			File.Delete( file );
		}
	}

	[Fact]
	public void Initialize_GivesEachThemeItsIndexAndTheTotalsBeforeIt()
	{
		var root = Fresh();
		var second = root.themes[1];
		Assert.Equal( 1, second.Index );
		Assert.Equal( root.themes[0].LevelCount, second.LevelOffset );
		Assert.Equal( root.themes[0].episodes.Length, second.EpisodeOffset );
		// GlobalIndex is one-based and continues after theme 0's levels.
		Assert.Equal( root.themes[0].LevelCount + 1, second.episodes[0].levels[0].GlobalIndex );

		root.gameData.record.CurrentClearLevel = 10;
		Assert.True( root.GetThemeFromIndex( 11 ).episodes[0].levels[0].Opened );
		Assert.False( root.GetThemeFromIndex( 12 ).episodes[0].levels[1].Opened );
	}

	[Theory]
	[InlineData( typeof( Yellow40pieces ), 40 )]
	[InlineData( typeof( Yellow80pieces ), 120 )]
	[InlineData( typeof( Yellow120pieces ), 300 )]
	[InlineData( typeof( XBreaker10 ), 10 )]
	[InlineData( typeof( XBreaker15 ), 20 )]
	[InlineData( typeof( XBreaker20 ), 50 )]
	public void DailyQuest_ProgressIsClamped_AndClearFromTheGoalOn( Type type, int goal )
	{
		var record = Fresh().gameData.record;
		// Each row pairs a quest type with its goal; GetProgress shows count/goal.
		var quest = (DailyQuest)Activator.CreateInstance( type );
		// Yellow quests read Quest_YellowPieceCount and the others Quest_UseXBreakerCount; count
		// sets the one this quest reads.
		Action<int> count = n =>
		{
			if( quest.ID.StartsWith( "Yellow" ) ) record.Quest_YellowPieceCount = n;
			else record.Quest_UseXBreakerCount = n;
		};

		// With goal 40: 39 shows "39/40" and is not clear, 40 clears, and 47 still shows "40/40"
		// and stays clear.
		count( goal - 1 );
		Assert.Equal( ( goal - 1 ) + "/" + goal, quest.GetProgress() );
		Assert.False( quest.IsClear() );
		count( goal );
		Assert.True( quest.IsClear() );
		count( goal + 7 );
		Assert.Equal( goal + "/" + goal, quest.GetProgress() );
		Assert.True( quest.IsClear() );
	}
}
