using System.Collections.Generic;
using System.Linq;
using Data;
using UnityEngine;

/// <summary>
/// The layers under the pieces. A shaded cell (Board.ShadedDurability, a "/ShadedN" end of its layout
/// token) shows a Shaded sprite for its life and loses one life a hit; its last life gone counts the
/// under-layer goal (UnderLayerCount, the cells still shaded). A puzzle of the level's puzzleInfos is a
/// picture lying under its cells (Board.puzzle on each, Board.puzzleInfo on the owner); PuzzlePump
/// collects it once none of its cells is shaded any more (PuzzleCount, the puzzles left).
/// </summary>
public static class UnderLayers
{
	static readonly Dictionary<Board, Shaded> shades = new Dictionary<Board, Shaded>();
	static readonly List<GameObject> pictures = new List<GameObject>();

	/// <summary>Lays the shades and puzzle pictures on the newly built board and counts them.</summary>
	public static void Lay(GameManager gm, Level level)
	{
		foreach (Shaded shaded in shades.Values) BMPool.Abandon(shaded.gameObject);
		foreach (GameObject picture in pictures) BMPool.Abandon(picture);
		shades.Clear();
		pictures.Clear();

		foreach (Board bd in gm.Boards.Where(b => b.IsShaded()))
		{
			Shaded shaded = BMPool.GetItem<Shaded>("Shaded", gm.transform);
			shaded.transform.position = bd.Position;
			shaded.SetSprite(bd.ShadedDurability);
			shades.Add(bd, shaded);
		}
		gm.UnderLayerCount = shades.Count;

		gm.PuzzleCount = 0;
		if (level.puzzleInfos == null) return;
		foreach (PuzzleControl.Info info in level.puzzleInfos)
		{
			List<Board> cells = info.GetCells().Select(pt => gm[pt.X, GameManager.Height - 1 - pt.Y]).ToList();
			Puzzle picture = BMPool.GetItem<Puzzle>("Puzzle", gm.transform);
			picture.SetSpriteRenderer(info);
			picture.SetTransform(info);
			picture.transform.position = cells[0].Position;
			foreach (Board bd in cells) bd.puzzle = picture.gameObject;
			cells[0].puzzleInfo = info;
			pictures.Add(picture.gameObject);
			gm.PuzzleCount++;
		}
	}

	/// <summary>A shade that lost a life shows its crush (glass or cocoa) and its new sprite; gone, it counts the under-layer goal.</summary>
	internal static void ShadeChanged(Board bd, int before)
	{
		int life = bd.ShadedDurability;
		Shaded shaded;
		if (before < 0 || life >= before || !shades.TryGetValue(bd, out shaded)) return;

		// The shade is glass on a puzzle level (as Shaded's sprites are), cocoa on others.
		if (bd.GM.CurrentLevel.puzzleInfos != null)
		{
			if (Board.OnCrushGlassOrIce != null) Board.OnCrushGlassOrIce(bd.Position);
		}
		else if (Board.OnCrushChocoShade != null) Board.OnCrushChocoShade(bd.Position, life);
		if (life >= 0)
		{
			shaded.SetSprite(life);
			return;
		}
		shades.Remove(bd);
		BMPool.Abandon(shaded.gameObject);
		bd.GM.UnderLayerCount--;
		if (bd.GM.CurrentLevel.isClearUnderLayerGame) MissionCollectManager.ins.CollectUnderLayer(bd);
	}
}
