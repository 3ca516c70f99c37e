using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The Unity player's part: builds in code the objects that the game's scenes and prefabs would hold,
/// registers the prefabs that the game pulls from its pool, runs the frame loop and carries out typed
/// commands, then tells what the screen shows.
/// </summary>
public class Host
{
	public const string Usage = "commands: screen | wait SECONDS | word good|great|fantastic|perfect|awesome|crazy|shuffle|bonus | quit";

	public GameObject Chest { get; private set; }
	public GameObject PortalObject { get; private set; }
	public GameObject Effects { get; private set; }

	/// <summary>Starts the engine afresh and builds the scene. A save file, when named, keeps progress between runs.</summary>
	public Host(string saveFile = null)
	{
		Engine.Reset();
		PlayerPrefs.FilePath = saveFile;
		DataContainer<Data.Root>.Reload();
		RegisterPrefabs();
		BuildScene();
		Engine.Step(0);
	}

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	/// <summary>Makes a prefab under "Prefabs/name": built inactive in Resources, so that only its copies run.</summary>
	static GameObject Prefab(string name)
	{
		var go = new GameObject(name);
		Resources.Register("Prefabs/" + name, go);
		return go;
	}

	static void RegisterPrefabs()
	{
		var word = Prefab("WordEffect");
		var effect = word.AddComponent<WordEffect>();
		effect.image = Child<tk2dSprite>(word, "image");
		effect.lollipop = Child(word, "lollipop");
	}

	void BuildScene()
	{
		Chest = new GameObject("TreasureChest");
		Chest.SetActive(false);
		var shine = Chest.AddComponent<TreasureCircleAnimation>();
		shine.circle = Child<tk2dSprite>(Chest, "circle");
		shine.image = Child<PuddingAnimation>(Chest, "image");
		Chest.SetActive(true);

		PortalObject = new GameObject("Portal");
		PortalObject.AddComponent<Portal>();
		var spin = PortalObject.AddComponent<PortalAnimation>();
		spin.icon = Child(PortalObject, "icon").transform;

		Effects = new GameObject("Effects");
	}

	/// <summary>Carries out one command; returns what to print, or null to quit.</summary>
	public string Execute(string line)
	{
		var words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return "";
		switch (words[0].ToLowerInvariant())
		{
			case "quit":
				return null;
			case "screen":
				return Screen();
			case "wait":
				if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && seconds >= 0)
				{
					Engine.Run(seconds);
					return Screen();
				}
				break;
			case "word":
				if (words.Length == 2 && TryWord(words[1], out var type))
				{
					BMPool.GetItem<WordEffect>("WordEffect", Effects.transform).ShowWord(type);
					Engine.Step(0);
					return Screen();
				}
				break;
		}
		return "unknown command: " + line.Trim() + "\n" + Usage;
	}

	static bool TryWord(string name, out WORD_TYPE type)
	{
		return Enum.TryParse(name, true, out type) && Enum.IsDefined(typeof(WORD_TYPE), type);
	}

	/// <summary>What the screen shows now, and what the game logged since the last look.</summary>
	public string Screen()
	{
		var sb = new StringBuilder();
		sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "time {0:F1}s", Time.time));
		var record = DataContainer<Data.Root>.Data.gameData.record;
		sb.AppendLine(string.Format("current level {0} (cleared {1}, win streak {2})", record.CurrentClearLevel + 1, record.CurrentClearLevel, record.StraightWinCount));
		var shine = Chest.GetComponent<TreasureCircleAnimation>();
		sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "treasure chest: shine {0}, alpha {1:F2}, turned {2:F0}°, image {3}",
			shine.circle.gameObject.activeSelf ? "on" : "off", shine.circle.color.a, shine.circle.transform.localRotation.eulerAngles.z, shine.image.enabled ? "on" : "off"));
		var portal = PortalObject.GetComponent<PortalAnimation>();
		sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "portal: icon turned {0:F0}°", portal.icon.localRotation.eulerAngles.z));
		foreach (var word in Effects.GetComponentsInChildren<WordEffect>())
			sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "word: {0} (scale {1:F2}, alpha {2:F2}, rise {3:F1})",
				word.image.spriteName, word.image.transform.localScale.x, word.image.color.a, word.transform.localPosition.y));
		foreach (var entry in Engine.Log)
			sb.AppendLine("log: " + entry);
		Engine.Log.Clear();
		return sb.ToString().TrimEnd('\n');
	}
}
