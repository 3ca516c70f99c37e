using System.Linq;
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

	/// <summary>Closes the lesson open on the level as its Skip button does, for a test that plays past it (its curtain covers the rest).</summary>
	public static void CloseLesson(Host host)
	{
		Assert.True(host.Play.Tutorial.gameObject.activeSelf);
		TutorialOverlayHandler.Deactivate();
		Run(0);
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

	/// <summary>Runs frame by frame until the condition holds (at most that long).</summary>
	public static void RunUntil(System.Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds && !condition(); t += Engine.FrameLength)
			Run(Engine.FrameLength);
		Assert.True(condition());
	}

	/// <summary>The short name the start's grid shows for the cell.</summary>
	public static string Cell(Host host, int x, int y)
	{
		return Host.CellName(host.Play.GM[x, y]);
	}

	public static string Row(Host host, int y)
	{
		return string.Join("", Enumerable.Range(0, 9).Select(x => Cell(host, x, y)));
	}

	/// <summary>The count shown in a goal slot.</summary>
	public static string GoalCount(Host host, int slot = 0)
	{
		return host.Play.Overlay.mission.multiTargets[slot].transform.Find("Count").GetComponent<TMPro.TextMeshPro>().text;
	}
}
