using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The taps of the items that PlayOverlayHandler.OnClickPanel leaves to others: the hammer smashes the
/// tapped piece (or hits the boss on its cell), the mystic powder hits the tapped cell and the eight around
/// it, and the change lollipop picks a piece (shown by the colour switcher) and swaps it with the next piece
/// tapped. Each is paid from the wallet by the overlay's Use method. The wallet's ids of the six items are
/// here too.
/// </summary>
public static class ItemUseManager
{
	private static Board pickedBoard;
	private static GameObject colorSwitcher;

	public static string GetItemName(GAME_ITEM itemType)
	{
		switch (itemType)
		{
		case GAME_ITEM.HAMMER:
			return "hammer";
		case GAME_ITEM.HONEY_BRUSH:
			return "honey_brush";
		case GAME_ITEM.HONEY_STICK:
			return "honey_stick";
		case GAME_ITEM.MAGIC_WAND:
			return "magic_wand";
		case GAME_ITEM.CHANGE_LOLLIPOP:
			return "change_lollipop";
		case GAME_ITEM.MYSTIC_POWDER:
			return "mystic_powder";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// A tap on the cell pt with the overlay's equipped item. Nothing happens on an empty panel or
	/// while the board moves.
	/// </summary>
	public static void Use(PlayOverlayHandler overlay, Point pt)
	{
		GameManager gm = JMFUtils.GM;
		Board bd = gm[pt];
		if (overlay.equipment != GAME_ITEM.CHANGE_LOLLIPOP)
		{
			RemoveColorSwitcher();
		}
		if (gm.State != JMF_GAMESTATE.PLAY || !gm.IsAllBoardStable || bd.PND is EmptyPanel)
		{
			return;
		}
		switch (overlay.equipment)
		{
		case GAME_ITEM.HAMMER:
			if (bd.IsFilled || bd.PND is BossPanel)
			{
				overlay.UseHammer(pt);
			}
			break;
		case GAME_ITEM.MYSTIC_POWDER:
			overlay.UseMysticPowder(GetPowderPoints(gm, pt));
			break;
		case GAME_ITEM.CHANGE_LOLLIPOP:
			PickForSwap(overlay, bd);
			break;
		}
	}

	/// <summary>
	/// Drops the lollipop's picked piece and its marker.
	/// </summary>
	public static void RemoveColorSwitcher()
	{
		pickedBoard = null;
		if (colorSwitcher != null)
		{
			BMPool.Abandon(colorSwitcher);
		}
		colorSwitcher = null;
	}

	private static List<Point> GetPowderPoints(GameManager gm, Point pt)
	{
		List<Point> points = new List<Point>();
		for (int y = pt.Y - 1; y <= pt.Y + 1; y++)
		{
			for (int x = pt.X - 1; x <= pt.X + 1; x++)
			{
				if (x < 0 || x > 8 || y < 0 || y > 8 || gm[x, y] == null || gm[x, y].PND is EmptyPanel)
				{
					continue;
				}
				points.Add(new Point(x, y));
			}
		}
		return points;
	}

	private static void PickForSwap(PlayOverlayHandler overlay, Board bd)
	{
		if (!bd.IsPieceMovable)
		{
			return;
		}
		if (pickedBoard == null)
		{
			pickedBoard = bd;
			colorSwitcher = BMPool.GetItem("ColorSwitcher", JMFUtils.GM.transform);
			colorSwitcher.transform.position = bd.Position;
			return;
		}
		Board first = pickedBoard;
		RemoveColorSwitcher();
		if (first == bd || !first.IsPieceMovable)
		{
			return;
		}
		GamePiece a = first.Piece;
		GamePiece b = bd.Piece;
		Board.SwapPieces(first, bd);
		Board.MovePiece(a, bd.Position, Board.DropTime);
		Board.MovePiece(b, first.Position, Board.DropTime);
		overlay.UseChangeLollipop();
	}
}
