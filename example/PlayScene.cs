using System;
using System.Linq;
using Spine.Unity;
using TMPro;
using UnityEngine;

/// <summary>
/// The play scene as the game's scene file would hold it, built in code: the scene root with its
/// handler and camera, the GameManager with one component of every piece and panel kind, the
/// EffectManager and MissionCollectManager, and the PlayOverlay view with its goals, items, moves
/// counter, score bar and special offer gauge. Built afresh, inactive, each time Scene loads the
/// play scene; Scene activates it, so that every Awake runs with its fields set.
/// </summary>
public class PlayScene
{
	/// <summary>The item buttons in the order that PlayOverlayHandler.ArrangeItemButtons gives the first three their items.</summary>
	public static readonly string[] ItemButtonNames = { "item_hammer", "item_spreader_brush", "item_change_lollipop", "item_honey_stick", "item_magic_wand", "item_mystic_powder" };
	static readonly GAME_ITEM[] ItemTypes = { GAME_ITEM.HAMMER, GAME_ITEM.HONEY_BRUSH, GAME_ITEM.CHANGE_LOLLIPOP, GAME_ITEM.HONEY_STICK, GAME_ITEM.MAGIC_WAND, GAME_ITEM.MYSTIC_POWDER };
	static readonly string[] Colors = { "red", "yellow", "green", "blue", "purple", "orange" };

	public PlaySceneHandler Handler { get; private set; }
	public GameManager GM { get; private set; }
	public PlayOverlayHandler Overlay { get; private set; }
	public ScoreProgress ScoreBar { get; private set; }
	public TutorialOverlayHandler Tutorial { get; private set; }

	internal static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	internal static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	/// <summary>A button: a tap sends its message to the target, as the scene's tk2d items do.</summary>
	internal static tk2dUIItem Button(GameObject parent, string name, GameObject target, string method)
	{
		var item = Child<tk2dUIItem>(parent, name);
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		return item;
	}

	/// <summary>Makes a prefab under "Prefabs/name": kept in Resources out of the scene, so that only its copies run.</summary>
	internal static GameObject Prefab(string name)
	{
		var go = new GameObject(name);
		Resources.Register("Prefabs/" + name, go);
		return go;
	}

	static Type[] Concrete(Type baseType)
	{
		return typeof(GameManager).Assembly.GetTypes().Where(t => t.IsSubclassOf(baseType) && !t.IsAbstract).OrderBy(t => t.Name).ToArray();
	}

	/// <summary>The prefabs that the pool hands out during play: the pieces and panels by kind, the effects, the goal icons.</summary>
	public static void RegisterPrefabs()
	{
		foreach (var type in Concrete(typeof(PieceDefinition)).Concat(Concrete(typeof(PanelDefinition))))
		{
			var go = Prefab(type.Name);
			go.AddComponent<tk2dSprite>();
			if (type.IsSubclassOf(typeof(PieceDefinition)))
			{
				go.AddComponent<Block>();
				go.AddComponent<BoxCollider>();
			}
		}
		string[] effects = { "TouchBlock", "SwipeEffect", "Change_block", "Crash_cake", "Hammer_Effect", "Crash_ice", "Crash_blocker",
			"BombExplosion_L", "BombExplosion_S", "Crash_multiBlocker_1", "Crash_multiBlocker_2", "Spinstar", "Crash_cage", "SmokeEffect",
			"PuzzlePopLine", "OneLine", "Line_orange", "Crash_bomb", "PopSharkBomb", "Crash_increaser", "Crash_increaserHolder", "PawPang",
			"Crash_fixedBlocker", "Line_BlueFish", "RainbowRainbowEffect", "StarEffect", "CandyTreeEffect", "SinkerCrash", "MoveAddFive",
			"MakeLineBreakerV", "MakeTwoTwo" };
		var names = effects.Concat(Colors.Select(c => "Crash_" + c))
			.Concat(Enumerable.Range(0, 6).Select(i => "Crash_shade_" + i))
			.Concat(Enumerable.Range(0, 6).Select(i => "Crash_land_" + i));
		foreach (var name in names)
			Effect(name);
		SpecialEffect();
		var twotwo = Effect("Twotwo");
		Child<tk2dSprite>(twotwo, "Fish");
		Child<tk2dSprite>(twotwo, "Combo");
		var gained = Prefab("GainedMissionItem2").AddComponent<tk2dSprite>();
		Child(gained.gameObject, "Fonduechoco");
		BoardLayers.Register();
		Prefab("mask2").AddComponent<tk2dUIMask>();
		Prefab("ColorSwitcher").AddComponent<tk2dSprite>();
		foreach (var name in new[] { "BoosterFull", "BoosterArrive", "BoosterGain" })
			Prefab("Effect_Prefabs/" + name);
		foreach (var color in Colors)
		{
			Child(Prefab("Effect_Prefabs/BoosterBallLarge_" + color), "bubble");
			Child<SpriteRenderer>(Prefab("Effect_Prefabs/BoosterBallSmall_" + color), "CenterBall");
		}
	}

	/// <summary>The line and bomb effect of the special pieces: four lines (horizontal, vertical, two diagonals), the brush and four bomb particles.</summary>
	static void SpecialEffect()
	{
		var effect = Prefab("SpecialEffect2").AddComponent<SpecialEffect2>();
		effect.line = Child(effect.gameObject, "line");
		effect.lines = Enumerable.Range(0, 4).Select(i => Child<tk2dSlicedSprite>(effect.line, "line" + i)).ToArray();
		effect.spreaderLine = Child(effect.gameObject, "spreaderLine");
		effect.spreaderStick = Child<tk2dSprite>(effect.spreaderLine, "stick");
		effect.spreaderLines = Enumerable.Range(0, 3).Select(i => Child<tk2dSlicedSprite>(effect.spreaderLine, "line" + i)).ToArray();
		effect.bomb = Child(effect.gameObject, "bomb");
		effect.bombs = Enumerable.Range(0, 4).Select(i => Child<ParticleSystem>(effect.bomb, "particle" + i)).ToArray();
	}

	static GameObject Effect(string name)
	{
		var go = Prefab(name);
		go.AddComponent<DefaultEffect>()._effect = Child<ParticleSystem>(go, "particle");
		return go;
	}

	/// <summary>Builds the scene and its overlay (inactive) and registers the overlay with Scene.</summary>
	public PlayScene()
	{
		var root = new GameObject("PlayScene");
		root.SetActive(false);
		Handler = root.AddComponent<PlaySceneHandler>();
		Child<Camera>(root, "Camera");

		var gmObject = Child(root, "GameManager");
		GM = gmObject.AddComponent<GameManager>();
		// The match stage tries the piece kinds from the last: the five, T and L shapes before the lines and the square.
		var matchLast = new[] { typeof(TwotwoPiece), typeof(HorizontalPiece), typeof(VerticalPiece), typeof(BombPiece), typeof(XPiece), typeof(SpecialFive) };
		foreach (var type in Concrete(typeof(PieceDefinition)).OrderBy(t => Array.IndexOf(matchLast, t)).Concat(Concrete(typeof(PanelDefinition))))
			gmObject.AddComponent(type);
		// The TwotwoPiece's flight times, with the component's own values.
		gmObject.AddComponent<TwotwoSpeedController>();

		var managers = Child(root, "Managers");
		managers.AddComponent<EffectManager>();
		managers.AddComponent<MissionCollectManager>();

		ScoreBar = Child<ScoreProgress>(root, "ScoreProgress");
		ScoreBar.scoreText = Child<TextMeshPro>(ScoreBar.gameObject, "score");
		ScoreBar.progressFg = Child<tk2dSlicedSprite>(ScoreBar.gameObject, "progressFg");
		ScoreBar.stars = new tk2dSprite[3];
		for (int i = 0; i < 3; i++)
		{
			ScoreBar.stars[i] = Child<tk2dSprite>(ScoreBar.gameObject, "star" + (i + 1));
			Child<ParticleSystem>(ScoreBar.stars[i].gameObject, "particle");
		}

		Overlay = BuildOverlay();
		Scene.Register("PlayOverlay", Overlay.gameObject);
		Tutorial = TutorialScene.Build(this);
	}

	/// <summary>Unloads the scene, as loading another does: its objects and its overlays go.</summary>
	public void Destroy()
	{
		UnityEngine.Object.Destroy(Handler.gameObject);
		UnityEngine.Object.Destroy(Overlay.gameObject);
		UnityEngine.Object.Destroy(Tutorial.gameObject);
	}

	static Mission BuildMission(GameObject parent, string name, int slots)
	{
		var mission = Child<Mission>(parent, name);
		mission.icon_SinkerName = Enumerable.Range(1, 5).Select(i => "sinker_" + i).ToArray();
		mission.multiTargets = new GameObject[slots];
		for (int i = 0; i < slots; i++)
		{
			var slot = Child(mission.gameObject, "Target" + i);
			Child(Child<tk2dSprite>(slot, "Icon").gameObject, "Fonduechoco");
			Child<TextMeshPro>(slot, "Count");
			Child(slot, "CompleteIcon").SetActive(false);
			slot.SetActive(false);
			mission.multiTargets[i] = slot;
		}
		var progress = Child<BossProgress>(mission.gameObject, "Progress");
		progress.bar = Child<tk2dSlicedSprite>(progress.gameObject, "bar");
		progress.healthText = Child<TextMeshPro>(progress.gameObject, "health");
		return mission;
	}

	PlayOverlayHandler BuildOverlay()
	{
		var view = new GameObject("PlayOverlay");
		view.SetActive(false);
		var o = view.AddComponent<PlayOverlayHandler>();
		o.cam = Child<Camera>(view, "UICamera");
		o.TopMissionUI = Child(view, "TopMissionUI");
		o.BottomBarUI = Child(view, "BottomBarUI");
		o.mission = BuildMission(view, "Mission", 4);
		o.bossMission = BuildMission(view, "BossMission", 1);
		o.effects = Child(view, "Effects").transform;
		o.boardMask = Child(view, "BoardMask");
		o.boardMask.SetActive(false);
		o.itemText = Child<TextMeshPro>(view, "ItemText");
		o.levelNumber = Child<TextMeshPro>(view, "LevelNumber");
		o.globalLevelNumber = Child<TextMeshPro>(view, "GlobalLevelNumber");
		o.warningMessage = Child(view, "WarningMessage");
		o.maskRoot = Child(view, "MaskRoot");
		o.missionMask = Child<tk2dUIMask>(view, "MissionMask");
		o.effectPosition = Child(view, "EffectPosition");
		o.boosterCharicSize = Child(view, "BoosterCharic");
		o.PosMoveCountObj = Child(view, "PosMoveCount");
		o.ReadyBoosterEffectStartPoint = Child(view, "ReadyBoosterEffectStartPoint");
		o.ReadyBoosterEffectStartPoint.SetActive(false);
		o.targetIcon = Child<tk2dSprite>(view, "TargetIcon");

		o.moveRoot = Child<TimeOrMove>(view, "Moves");
		o.moveRoot.clearCondition = Child<TextMeshPro>(o.moveRoot.gameObject, "ClearCondition");
		o.moveRoot.count = Child<TextMeshPro>(o.moveRoot.gameObject, "Count");
		o.moveRoot.warningMessage = Child(o.moveRoot.gameObject, "Warning");
		o.moveRoot.warningMessage.SetActive(false);
		o.moveRoot.bonusEffect = Child<ParticleSystem>(o.moveRoot.gameObject, "BonusEffect");

		var offer = Child<SpecialOfferManager>(view, "SpecialOffer");
		offer._playOverlayHandler = o;
		offer.progress = Child<tk2dSlicedSprite>(offer.gameObject, "progress");
		offer.collectingTargetImg = Child<tk2dSprite>(offer.gameObject, "collectingTarget");
		offer.howManyTarget = Child<TextMeshPro>(offer.gameObject, "howManyTarget");
		offer.specialOfferImg = Child<tk2dSprite>(offer.gameObject, "specialOffer");
		offer.progressText = Child<TextMeshPro>(offer.gameObject, "progressText");
		offer.BoosterCharicAnimator = Enumerable.Range(0, 3).Select(i => Child<SkeletonAnimation>(offer.gameObject, "charic" + i)).ToArray();
		offer.AniCharicName = new[] { "penguin", "seal", "bear" };
		o.specialOfferProgress = offer;

		var items = Child(view, "Items");
		o.itemButtons = new ItemButton[ItemButtonNames.Length];
		for (int i = 0; i < ItemButtonNames.Length; i++)
		{
			var button = Child<ItemButton>(items, ItemButtonNames[i]);
			// The item buttons stand in a row along the bottom of the screen.
			button.transform.localPosition = new Vector3(-3.75f + 1.5f * i, -5.2f, 0f);
			button.itemType = ItemTypes[i];
			button.countText = Child<TextMeshPro>(button.gameObject, "count");
			button.lockIcon = Child(button.gameObject, "lock");
			var toggle = button.gameObject.AddComponent<tk2dUIToggleButton>();
			// The toggle's message: tk2d's toggle button sends itself to the overlay's OnClickItem.
			button.gameObject.AddComponent<tk2dUIItem>().OnClickUIItem += item => view.SendMessage("OnClickItem", toggle);
			o.itemButtons[i] = button;
		}
		Button(view, "pause", "OnClickPause");
		Button(view, "coin", "OnClickCoin");
		return o;
	}

	static void Button(GameObject view, string name, string method)
	{
		var item = Child<tk2dUIItem>(view, name);
		item.sendMessageTarget = view;
		item.SendMessageOnClickMethodName = method;
	}
}
