using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The layers that the board grid doesn't show: their prefabs (the shade with glass and cocoa sprites a
/// life, the puzzle picture with its pop effects) and their lines on the screen.
/// </summary>
public static class BoardLayers
{
	public static void Register()
	{
		var shaded = PlayScene.Prefab("Shaded").AddComponent<Shaded>();
		shaded.sr = PlayScene.Child<SpriteRenderer>(shaded.gameObject, "sprite");
		shaded.glassSprites = Sprites("obj_glass", 5);
		shaded.cocoaSprites = Sprites("obj_cocoa", 5);

		var puzzle = PlayScene.Prefab("Puzzle").AddComponent<Puzzle>();
		puzzle.sprite = PlayScene.Child<SpriteRenderer>(puzzle.gameObject, "sprite");
		string[] types = System.Enum.GetNames(typeof(PuzzleControl.IMAGE_TYPE));
		puzzle.sprites = types.Select(t => new Sprite { name = t.ToLowerInvariant() }).ToArray();
		puzzle.ChgSpriteTex = types.Select(t => new Sprite { name = t.ToLowerInvariant() + "_pop" }).ToArray();
		puzzle.PopShark_Eff = PopEffect(puzzle.gameObject, "PopShark");
		puzzle.PopSharkBomb_Eff = PopEffect(puzzle.gameObject, "PopSharkBomb");
		puzzle.PopSharkRainbow_Eff = PopEffect(puzzle.gameObject, "PopSharkRainbow");
	}

	static Sprite[] Sprites(string name, int count)
	{
		return Enumerable.Range(1, count).Select(i => new Sprite { name = name + i }).ToArray();
	}

	static GameObject PopEffect(GameObject parent, string name)
	{
		var effect = PlayScene.Child<DefaultEffect>(parent, name);
		effect._effect = PlayScene.Child<ParticleSystem>(effect.gameObject, "particle");
		PlayScene.Child<SpriteRenderer>(effect.gameObject, "sprite");
		effect.gameObject.SetActive(false);
		return effect.gameObject;
	}

	/// <summary>The shaded cells with their lives, the panels (other than plain floors, holes and portals) with theirs, the portal pairs, the puzzles left and the reverse-gravity line, a line each.</summary>
	public static IEnumerable<string> Describe(GameManager gm)
	{
		var shaded = gm.Boards.Where(bd => bd.IsShaded()).Select(bd => string.Format("{0},{1} life {2}", bd.X, bd.Y, bd.ShadedDurability + 1)).ToList();
		if (shaded.Count > 0)
			yield return "shaded: " + string.Join(", ", shaded);
		var panels = gm.Boards.Where(bd => !(bd.PND is BasicPanel) && !(bd.PND is EmptyPanel) && bd.PortalType == PORTAL_TYPE.NONE)
			.Select(bd => string.Format("{0},{1} {2} life {3}", bd.X, bd.Y, bd.PND.GetType().Name, bd.Panel.Durability + 1)).ToList();
		if (panels.Count > 0)
			yield return "panels: " + string.Join(", ", panels);
		var portals = gm.GetBoards<PortalA>().Select(i =>
		{
			Board o = PortalA.GetOut(i);
			return (o == null ? "none" : o.X + "," + o.Y) + " -> " + i.X + "," + i.Y;
		}).ToList();
		if (portals.Count > 0)
			yield return "portals (out -> in): " + string.Join(", ", portals);
		var puzzles = gm.Boards.Where(bd => bd.puzzleInfo != null && bd.puzzle != null).Select(bd => bd.puzzleInfo.ImageType + " on "
			+ string.Join(" ", gm.GetBoardsBelongedToPuzzle(bd).Select(b => b.X + "," + b.Y))).ToList();
		if (puzzles.Count > 0)
			yield return "puzzles: " + string.Join(", ", puzzles);
		if (GameManager.reverseGravityY >= 0)
			yield return "gravity: rows 0-" + GameManager.reverseGravityY + " rise, the rows above fall";
	}
}
