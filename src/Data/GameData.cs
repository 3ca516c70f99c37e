using System;
using System.Text.Json;
using UnityEngine;
namespace Data
{
	// The player's side of the data: the record, kept in PlayerPrefs under one key as JSON.
	public class GameData
	{
		public const string RecordKey = "GameData.record";

		public Record record;

		public GameData()
		{
			record = new Record();
		}

		public void SaveContext()
		{
			PlayerPrefs.SetString( RecordKey, JsonSerializer.Serialize( record ) );
			PlayerPrefs.Save();
		}

		// Reads back the record that SaveContext saved; with none saved, the record stays as it is.
		public void LoadContext()
		{
			if( PlayerPrefs.HasKey( RecordKey ) )
			{
				record = JsonSerializer.Deserialize<Record>( PlayerPrefs.GetString( RecordKey ) );
			}
		}
	}
}
