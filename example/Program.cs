using System;
using System.IO;

/// <summary>
/// The start: builds the game's scene, then reads typed commands, one a line, and prints what the
/// screen shows after each. Progress is kept in game.save in the working folder.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		var host = new Host(Path.GetFullPath("game.save"));
		Console.WriteLine(Host.Usage);
		Console.WriteLine(host.Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string output = host.Execute(line);
			if (output == null)
				break;
			Console.WriteLine(output);
		}
		// As the Unity player does when the application quits: PlayerPrefs are written.
		UnityEngine.PlayerPrefs.Save();
	}
}
