using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using static PlayScene;

/// <summary>
/// The tutorial overlay of the play scene, built in code as its prefab would hold it: its camera, the
/// curtain, the dashed frame, the hand, the message board with its text, the Skip/Next/Done buttons
/// and the hole (mask) prefab; the board's own dashed frame on the GameManager. Also what the screen
/// shows of an open lesson, a tap on a hole of the curtain, and what the curtain covers.
/// </summary>
public static class TutorialScene
{
	public const string Name = "TutorialOverlay";

	/// <summary>Builds the overlay (inactive) over the play scene and registers it with Scene.</summary>
	public static TutorialOverlayHandler Build(PlayScene play)
	{
		play.GM.bound = Child<DashBound>(play.GM.gameObject, "BoardBound");

		var view = new GameObject(Name);
		view.SetActive(false);
		var t = view.AddComponent<TutorialOverlayHandler>();
		t.gameManager = play.GM;
		t.cam = Child<Camera>(view, "TutorialCamera");
		// The overlay's camera shows 12 units of height: the screen's bottom is at y -6.
		t.cam.orthographicSize = 6f;
		t.form = Child(view, "Form").transform;
		t.curtain = Child<tk2dSprite>(t.form.gameObject, "Curtain").gameObject;
		t.curtain.GetComponent<tk2dSprite>().color = new Color(0f, 0f, 0f, 0f);
		t.bound = Child<DashBound>(view, "Bound");
		t.bound.gameObject.AddComponent<tk2dSlicedSprite>().spriteName = "dash";
		t.hand = Child<tk2dSprite>(view, "Hand");
		t.hand.spriteName = "hand";

		t.board = Child(view, "Board").transform;
		t.msg = Child<TextMeshPro>(t.board.gameObject, "Message");
		t.buttons = Child(t.board.gameObject, "Buttons");
		t.skipBtn = Button(t.buttons, "Skip", view, "OnClickSkip").gameObject;
		t.nextBtn = Button(t.buttons, "Next", view, "OnClickAny").gameObject;
		t.doneBtn = Button(t.buttons, "Done", view, "OnClickAny").gameObject;

		t.contents = Child(view, "Contents");
		t.contentsMSG = Child<TextMeshPro>(t.contents, "ContentsMessage");
		t.NormalForm = Child(view, "NormalForm");
		t.contents_Normal = Child(t.NormalForm, "Contents_Normal");
		t.chgMatTexture_All = new TextMeshProFont { name = "Font_All" };

		t.missionTarget = play.Overlay.mission.gameObject;
		t.bossMissionTarget = play.Overlay.bossMission.gameObject;

		// A hole of the curtain: the mask and the collider that catches touches there.
		var mask = Prefab("TutorialMask");
		mask.AddComponent<tk2dUIMask>();
		mask.AddComponent<BoxCollider>();
		t.maskPrefab = mask;

		Scene.Register(Name, view);
		return t;
	}

	static bool IsOpen(TutorialOverlayHandler t)
	{
		return t != null && t.gameObject.activeSelf;
	}

	/// <summary>The cell under a point of the board's space, as the GameManager lays the cells.</summary>
	static Vector2 CellAt(GameManager gm, Vector3 local)
	{
		return new Vector2(local.x / gm.Size + 4f, local.y / gm.Size + 4f);
	}

	/// <summary>Where the object shows on the overlay's camera: its place under its own camera, shifted as the overlay's camera is.</summary>
	static Vector3 OnOverlay(GameObject go)
	{
		var cam = Scene.FindCameraForObject(go);
		var p = go.transform.position;
		if (cam != null)
			p = cam.transform.InverseTransformPoint(p);
		return p + TutorialOverlayHandler.camPos;
	}

	/// <summary>The hole of the curtain that lies over the object (a hole over an item button, say), or null.</summary>
	static tk2dUIMask HoleOver(TutorialOverlayHandler t, GameObject go)
	{
		// A lesson that frames cells has its holes over the board only.
		if (t.bound.Cells != null)
			return null;
		var p = OnOverlay(go);
		return t.GetComponentsInChildren<tk2dUIMask>().FirstOrDefault(m =>
		{
			var c = m.transform.localPosition;
			return m.GetComponent<PieceTracker>() == null && Mathf.Abs(p.x - c.x) <= m.size.x * 0.5f && Mathf.Abs(p.y - c.y) <= m.size.y * 0.5f;
		});
	}

	/// <summary>
	/// A tap on a button of the screen while a lesson is open: when a hole of the curtain lies over it,
	/// the hole catches the tap (and the lesson passes it on to the button). Returns false when no hole
	/// lies over it: the lesson's own buttons then take the tap, others lie under the curtain.
	/// </summary>
	public static bool Press(TutorialOverlayHandler t, tk2dUIItem button)
	{
		if (!Covers(t, button))
			return false;
		var hole = HoleOver(t, button.gameObject);
		var item = hole == null ? null : hole.GetComponent<tk2dUIItem>();
		if (item == null)
			return false;
		item.SimulateClick();
		return true;
	}

	static tk2dUIMask HoleAt(TutorialOverlayHandler t, Point pt)
	{
		if (t.bound.Cells == null)
			return null;
		return t.GetComponentsInChildren<tk2dUIMask>().FirstOrDefault(m =>
		{
			var c = CellAt(t.gameManager, m.transform.localPosition);
			return Mathf.RoundToInt(c.x) == pt.X && Mathf.RoundToInt(c.y) == pt.Y;
		});
	}

	/// <summary>
	/// A tap on a board cell while a lesson is open: a hole over the cell catches it (its item is
	/// tapped), and one with a PieceTracker passes it on to the board. Returns false when no hole lies
	/// there (the curtain covers the cell while a lesson is open, else the tap goes to the board).
	/// </summary>
	public static bool Tap(TutorialOverlayHandler t, Point pt)
	{
		if (!IsOpen(t))
			return false;
		var hole = HoleAt(t, pt);
		if (hole == null)
			return false;
		var tracker = hole.GetComponent<PieceTracker>();
		if (tracker != null)
			tracker.Tap();
		var item = hole.GetComponent<tk2dUIItem>();
		if (item != null)
			item.SimulateClick();
		return true;
	}

	/// <summary>
	/// Whether the open lesson's curtain covers a swap from the cell toward the direction: it lets
	/// through only a swap that starts on a hole whose piece may move and ends on a hole it frames.
	/// </summary>
	public static bool CoversSwap(TutorialOverlayHandler t, Point from, JMF_DIRECTION dir)
	{
		if (!IsOpen(t))
			return false;
		var to = new Point(from.X + (dir == JMF_DIRECTION.RIGHT ? 1 : dir == JMF_DIRECTION.LEFT ? -1 : 0),
			from.Y + (dir == JMF_DIRECTION.UP ? 1 : dir == JMF_DIRECTION.DOWN ? -1 : 0));
		var hole = HoleAt(t, from);
		return hole == null || hole.GetComponent<PieceTracker>() == null || HoleAt(t, to) == null;
	}

	/// <summary>Whether the open lesson's curtain covers the button: any button of the screen but the lesson's own (Skip, Next, Done).</summary>
	public static bool Covers(TutorialOverlayHandler t, tk2dUIItem button)
	{
		if (!IsOpen(t))
			return false;
		for (var up = button.transform; up != null; up = up.parent)
		{
			if (up == t.transform)
				return false;
		}
		return true;
	}

	/// <summary>Whether a lesson is open: its curtain covers the cells outside its holes.</summary>
	public static bool CoversCells(TutorialOverlayHandler t)
	{
		return IsOpen(t);
	}

	static string Cell(Vector2 c)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.#},{1:0.#})", c.x, c.y);
	}

	/// <summary>What the open lesson shows: its message, the framed cells, the holes that take a move, the hand and the buttons.</summary>
	public static void Describe(PlayScene play, StringBuilder sb)
	{
		var t = play.Tutorial;
		if (!IsOpen(t))
			return;
		sb.AppendLine("tutorial " + (t.GetActiveTutorialId() ?? "closing"));
		if (t.msg.gameObject.activeSelf && t.msg.color.a > 0f)
			sb.AppendLine("  message: \"" + t.msg.text.Replace("\n", " / ") + "\"");
		var frame = t.bound.GetComponent<tk2dSlicedSprite>();
		if (t.bound.gameObject.activeSelf && frame.color.a > 0f)
		{
			if (t.bound.Cells != null)
				sb.AppendLine("  cells: " + string.Join(" ", t.bound.Cells.Select(p => p.ToString())));
			else
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  frame: x {0:F1} y {1:F1} w {2:F1} h {3:F1}",
					t.bound.Area.x, t.bound.Area.y, t.bound.Area.width, t.bound.Area.height));
		}
		var movable = t.GetComponentsInChildren<PieceTracker>().Select(p => p.PT.ToString()).ToArray();
		if (movable.Length > 0)
			sb.AppendLine("  movable: " + string.Join(" ", movable));
		var over = play.Overlay.GetComponentsInChildren<tk2dUIItem>().Where(i => HoleOver(t, i.gameObject) != null).Select(i => i.name).Distinct().ToArray();
		if (over.Length > 0)
			sb.AppendLine("  hole over: " + string.Join(" ", over));
		if (t.hand.gameObject.activeSelf)
		{
			if (t.bound.Cells != null)
				sb.AppendLine("  hand at cell " + Cell(CellAt(t.gameManager, t.hand.transform.position - t.gameManager.transform.position)));
			else
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "  hand at ({0:F1},{1:F1})", t.hand.transform.position.x, t.hand.transform.position.y));
		}
		if (t.buttons.activeSelf)
		{
			var shown = new[] { t.skipBtn, t.nextBtn, t.doneBtn }.Where(b => b.activeSelf).Select(b => b.name).ToArray();
			if (shown.Length > 0)
				sb.AppendLine("  buttons: " + string.Join(" ", shown));
		}
	}
}
