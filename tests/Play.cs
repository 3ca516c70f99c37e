using UnityEngine;
using Xunit;

/// <summary>Drives the start as a player would; nothing the game does on the way may throw.</summary>
public static class Play
{
	public static Host Open(int level)
	{
		var host = new Host();
		Do(host, "level " + level);
		return host;
	}

	/// <summary>Runs a command of the start and returns the screen.</summary>
	public static string Do(Host host, string command)
	{
		string screen = host.Execute(command);
		Assert.DoesNotContain("Exception", screen);
		return screen;
	}

	public static void Run(float seconds)
	{
		Engine.Run(seconds);
		Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Exception"));
	}
}
