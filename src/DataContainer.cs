using System;
using System.IO;
using System.Text.Json;

/// <summary>
/// Hands out the game's data: the first read of Data loads the data file shipped with the game
/// (data.json, copied beside the assembly) and every later read returns the same object. For the
/// game's Data.Root, the player's record is read back from where GameData.SaveContext saved it
/// and the root is initialised before it is handed out.
/// </summary>
public static class DataContainer<T> where T : class
{
	public const string FileName = "data.json";

	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
	static T data;

	public static T Data
	{
		get
		{
			if( data == null )
			{
				Reload();
			}
			return data;
		}
	}

	/// <summary>
	/// Loads the data file again, as a new start of the game does, and hands that out from now on.
	/// </summary>
	public static void Reload()
	{
		// The build copies the data file to Data/ beside the assembly.
		string path = Path.Combine( AppContext.BaseDirectory, "Data", FileName );
		T loaded = JsonSerializer.Deserialize<T>( File.ReadAllText( path ), options );
		var root = loaded as global::Data.Root;
		if( root != null )
		{
			if( root.gameData == null )
			{
				root.gameData = new global::Data.GameData();
			}
			root.gameData.LoadContext();
			root.Initialize();
		}
		data = loaded;
	}

	/// <summary>
	/// The letter of the level-data variant that was loaded ("A", "B", "C"; some levels play
	/// differently per variant). The game ships one variant, "A".
	/// </summary>
	public static string GetPostfix()
	{
		return "A";
	}
}
