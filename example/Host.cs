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
	public const string Usage = "commands: map | level N | swipe X Y up|down|left|right | tap X Y | button NAME [N] | scroll VALUE | escape | screen | wait SECONDS | word good|great|fantastic|perfect|awesome|crazy|shuffle|bonus | quit";

	public GameObject Chest { get; private set; }
	public GameObject PortalObject { get; private set; }
	public GameObject Kunai { get; private set; }
	public GameObject BackShine { get; private set; }
	public GameObject Effects { get; private set; }
	/// <summary>The play scene last loaded, or null before the first level.</summary>
	public PlayScene Play { get; private set; }
	/// <summary>The world map, the first screen.</summary>
	public WorldScene World { get; private set; }

	/// <summary>The level open now: the play scene's, while it is the current scene; else null.</summary>
	public Data.Level Level
	{
		get { return Play != null && Scene.CurrentScene() == Play.Handler ? Play.GM.CurrentLevel : null; }
	}

	/// <summary>Starts the engine afresh and builds the scene. A save file, when named, keeps progress between runs.</summary>
	public Host(string saveFile = null)
	{
		Engine.Reset();
		// The play scene's events are static: listeners of an earlier start are gone with its objects.
		foreach (var field in typeof(JMFRelay).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
			field.SetValue(null, null);
		PlayerPrefs.FilePath = saveFile;
		DataContainer<Data.Root>.Reload();
		RegisterPrefabs();
		BuildScene();
		World.Open(null);
		Engine.Step(0);
	}

	static void RegisterPrefabs()
	{
		var word = PlayScene.Prefab("WordEffect");
		var effect = word.AddComponent<WordEffect>();
		effect.image = PlayScene.Child<tk2dSprite>(word, "image");
		effect.lollipop = PlayScene.Child(word, "lollipop");
		PlayScene.RegisterPrefabs();
		WorldScene.RegisterPrefabs();
	}

	void BuildScene()
	{
		Chest = new GameObject("TreasureChest");
		Chest.SetActive(false);
		var shine = Chest.AddComponent<TreasureCircleAnimation>();
		shine.circle = PlayScene.Child<tk2dSprite>(Chest, "circle");
		shine.image = PlayScene.Child<PuddingAnimation>(Chest, "image");
		Chest.SetActive(true);

		PortalObject = new GameObject("Portal");
		PortalObject.AddComponent<Portal>();
		var spin = PortalObject.AddComponent<PortalAnimation>();
		spin.icon = PlayScene.Child(PortalObject, "icon").transform;

		Kunai = new GameObject("Kunai");
		Kunai.AddComponent<KunaiRotation>().zSpeed = 90f;

		BackShine = new GameObject("BackShine");
		BackShine.SetActive(false);
		BackShine.AddComponent<BackShiningAnimation>().circle = PlayScene.Child<tk2dSprite>(BackShine, "circle");
		BackShine.SetActive(true);

		Effects = new GameObject("Effects");
		World = new WorldScene();
		Scene.RegisterScene("PlayScene", LoadPlay);
	}

	/// <summary>Loads the play scene afresh, as a scene load does: the objects of the last one go.</summary>
	MonoBehaviour LoadPlay()
	{
		if (Play != null)
			Play.Destroy();
		Play = new PlayScene();
		return Play.Handler;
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
			case "map":
				if (words.Length == 1)
				{
					World.Open(true);
					Engine.Step(0);
					return Screen();
				}
				break;
			case "level":
				if (words.Length == 2 && int.TryParse(words[1], out var number) && FindLevel(number) != null)
				{
					PlaySceneHandler.OpenLevel(FindLevel(number));
					Engine.Run(0.5f);
					return Screen();
				}
				break;
			case "swipe":
				if (Level != null && words.Length == 4 && int.TryParse(words[1], out var sx) && int.TryParse(words[2], out var sy) && TryDirection(words[3], out var dir))
				{
					if (Cover() != null)
						return Cover() + Screen();
					if (TutorialScene.CoversSwap(Play.Tutorial, new Point(sx, sy), dir))
						return Covered + Screen();
					Play.GM.Swipe(new Point(sx, sy), dir);
					RunUntilInput();
					return Screen();
				}
				break;
			case "tap":
				if (Level != null && words.Length == 3 && int.TryParse(words[1], out var tx) && int.TryParse(words[2], out var ty))
				{
					if (Cover() != null)
						return Cover() + Screen();
					if (!TutorialScene.Tap(Play.Tutorial, new Point(tx, ty)))
					{
						if (TutorialScene.CoversCells(Play.Tutorial))
							return Covered + Screen();
						Play.GM.Tap(new Point(tx, ty));
					}
					Engine.Run(0.2f);
					return Screen();
				}
				break;
			case "button":
				if (words.Length == 2 || (words.Length == 3 && int.TryParse(words[2], out var nth) && nth >= 1))
				{
					var button = FindButton(words[1], words.Length == 3 ? int.Parse(words[2]) : 1);
					if (button == null)
						return "no button " + words[1] + "\n" + Screen();
					if (Cover() != null && (Scene.IsLocked || !Scene.CurrentPopup().GetComponentsInChildren<tk2dUIItem>().Contains(button)))
						return Cover() + Screen();
					if (Level == null || !TutorialScene.Press(Play.Tutorial, button))
					{
						if (Level != null && TutorialScene.Covers(Play.Tutorial, button))
							return Covered + Screen();
						button.SimulateClick();
					}
					Engine.Step(0);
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
		string store = StoreScene.Execute(this, words);
		if (store != null)
			return store;
		return "unknown command: " + line.Trim() + "\n" + Usage;
	}

	/// <summary>The line for a touch that the open lesson's curtain covers.</summary>
	const string Covered = "covered by the lesson\n";

	/// <summary>The line for a touch that a lock or the popup on top covers (only the popup's buttons take touches), else null.</summary>
	static string Cover()
	{
		return Scene.IsLocked ? "screen locked\n" : Scene.CurrentPopup() != null ? "covered by the popup\n" : null;
	}

	/// <summary>Runs frames until the game takes input again: the level is no longer in play, or the pumps are idle on a settled board.</summary>
	void RunUntilInput()
	{
		var gm = Play.GM;
		for (int frame = 0; frame < 300 && gm.State == JMF_GAMESTATE.PLAY && (gm.Pump != gm.idlePump || !gm.IsAllBoardStable); frame++)
			Engine.Step(Engine.FrameLength);
	}

	const string ColorLetters = "rygbpo";

	/// <summary>A cell's short name: "#" a hole, a coloured panel holding no piece (a jam jar, a cookie cutter) its kind's small letter and colour, "." no piece, a colour letter for a normal piece, else the kind's letter and colour.</summary>
	public static string CellName(Board bd)
	{
		if (bd == null || bd.PND is EmptyPanel)
			return "#";
		if (bd.Piece == null && bd.Panel != null && bd.Panel.ColorIndex >= 0 && bd.Panel.ColorIndex < ColorLetters.Length)
			return bd.PND.GetType().Name.Substring(0, 1).ToLowerInvariant() + ColorLetters.Substring(bd.Panel.ColorIndex, 1);
		if (bd.Piece == null)
			return ".";
		string color = bd.ColorIndex >= 0 && bd.ColorIndex < ColorLetters.Length ? ColorLetters.Substring(bd.ColorIndex, 1) : "";
		if (bd.PD is NormalPiece)
			return color;
		string kind = bd.PD.GetType().Name;
		return kind.Substring(0, 1).ToUpperInvariant() + color;
	}

	/// <summary>The board, rows from the top (y 8) down, and the play overlay's texts.</summary>
	void PlayScreen(StringBuilder sb)
	{
		var gm = Play.GM;
		var o = Play.Overlay;
		sb.AppendLine(string.Format("{0} ({1}), state {2}, moves {3} (counter \"{4} {5}\"{6}), score {7} (bar \"{8}\" width {9:F0}, stars {10})",
			o.levelNumber.gameObject.activeSelf ? o.levelNumber.text : "boss", "global " + Level.GlobalIndex, gm.State, gm.RemainMoves,
			o.moveRoot.clearCondition.text, o.moveRoot.count.text, o.moveRoot.warningMessage.activeSelf ? ", warning" : "", gm.Score,
			Play.ScoreBar.scoreText.text, Play.ScoreBar.progressFg.dimensions.x, string.Join(" ", Play.ScoreBar.stars.Select(st => st.spriteName.EndsWith("_on") ? "*" : "-"))));
		bool boss = o.bossMission.gameObject.activeSelf;
		var goals = (boss ? o.bossMission : o.mission).multiTargets.Where(t => t.activeSelf).Select(t => string.Format("{0} {1}{2}",
			t.transform.Find("Icon").GetComponent<tk2dSprite>().spriteName, t.transform.Find("Count").GetComponent<TMPro.TextMeshPro>().text,
			t.transform.Find("CompleteIcon").gameObject.activeSelf ? " (complete)" : ""));
		if (boss)
			goals = goals.Concat(new[] { "boss health " + o.bossMission.GetComponentInChildren<BossProgress>().healthText.text });
		sb.AppendLine("goals: " + string.Join(", ", goals));
		sb.AppendLine("items: " + string.Join(", ", o.itemButtons.Select(b => b.name.Substring(5) + " " + (b.isLocked ? "locked" : b.countText.text)
			+ (b.GetComponent<tk2dUIToggleButton>().IsOn ? " (on)" : ""))) + (o.itemText.text != "" ? "; selected " + o.itemText.text : ""));
		sb.AppendLine("   " + string.Join(" ", Enumerable.Range(0, GameManager.Width).Select(x => x.ToString().PadRight(2))));
		for (int y = GameManager.Height - 1; y >= 0; y--)
			sb.AppendLine(y + "  " + string.Join(" ", Enumerable.Range(0, GameManager.Width).Select(x => CellName(gm[x, y]).PadRight(2))).TrimEnd());
		foreach (var line in BoardLayers.Describe(gm))
			sb.AppendLine(line);
		TutorialScene.Describe(Play, sb);
	}

	static Data.Level FindLevel(int number)
	{
		return DataContainer<Data.Root>.Data.themes.SelectMany(t => t.episodes).SelectMany(e => e.levels).FirstOrDefault(l => l.GlobalIndex == number);
	}

	static bool TryDirection(string name, out JMF_DIRECTION dir)
	{
		string[] names = { "up", "down", "left", "right" };
		int i = Array.IndexOf(names, name.ToLowerInvariant());
		dir = i < 0 ? JMF_DIRECTION.NONE : new[] { JMF_DIRECTION.UP, JMF_DIRECTION.DOWN, JMF_DIRECTION.LEFT, JMF_DIRECTION.RIGHT }[i];
		return i >= 0;
	}

	/// <summary>The active tk2dUIItem of that name: in the popup on top first, else anywhere on the screen (the nth of that name on the world map; none when fewer).</summary>
	tk2dUIItem FindButton(string name, int nth = 1)
	{
		var popup = Scene.CurrentPopup();
		if (popup != null)
		{
			var inPopup = popup.GetComponentsInChildren<tk2dUIItem>().FirstOrDefault(i => i.name == name);
			if (inPopup != null)
				return inPopup;
		}
		if (World.IsOpen)
		{
			var onMap = World.Overlay.GetComponentsInChildren<tk2dUIItem>().Where(i => i.name == name).ElementAtOrDefault(nth - 1);
			if (onMap != null)
				return onMap;
		}
		var go = nth == 1 ? GameObject.Find(name) : null;
		return go == null ? null : go.GetComponent<tk2dUIItem>();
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
		sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "kunai: turned {0:F0}°", Kunai.transform.localRotation.eulerAngles.z));
		var backShine = BackShine.GetComponent<BackShiningAnimation>().circle;
		sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "back shine: alpha {0:F2}, turned {1:F0}°", backShine.color.a, backShine.transform.localRotation.eulerAngles.z));
		if (Level != null)
			PlayScreen(sb);
		if (World.IsOpen)
			World.Describe(sb);
		var words = Effects.GetComponentsInChildren<WordEffect>();
		if (Level != null)
			words = words.Concat(Play.Overlay.effects.GetComponentsInChildren<WordEffect>()).ToArray();
		foreach (var word in words)
			sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "word: {0} (scale {1:F2}, alpha {2:F2}, rise {3:F1})",
				word.image.spriteName, word.image.transform.localScale.x, word.image.color.a, word.transform.localPosition.y));
		if (Scene.CurrentPopup() != null)
			sb.AppendLine("popup: " + Scene.CurrentPopup().name);
		foreach (var entry in Engine.Log)
			sb.AppendLine("log: " + entry);
		Engine.Log.Clear();
		return sb.ToString().TrimEnd('\n');
	}
}
