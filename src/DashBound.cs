using UnityEngine;

/// <summary>
/// A dashed frame drawn around cells of the board or around a rectangle, whose dashes run along it.
/// Its own origin is the board's centre: cell (x, y) lies at ((x - 4) × blockScale, (y - 4) ×
/// blockScale), as the GameManager lays the 9×9 cells.
/// </summary>
public class DashBound : MonoBehaviour
{
	/// <summary>The length of one cell's side.</summary>
	public float blockScale = 1f;
	/// <summary>How far the dashes move along the frame each second while it animates.</summary>
	public float texSpeed = 1f;

	/// <summary>The cells framed, or none when the frame is a rectangle.</summary>
	public Point[] Cells { get; private set; }
	/// <summary>The framed area in the frame's own space.</summary>
	public Rect Area { get; private set; }
	/// <summary>Where the dash pattern stands along the frame, from 0 to 1.</summary>
	public float TexOffset { get; private set; }

	bool animating;

	/// <summary>Frames the cells: the area becomes the smallest one holding all of them.</summary>
	public void SetBlockPositions(Point[] positions)
	{
		Cells = positions;
		if (positions == null || positions.Length == 0)
		{
			Area = new Rect(0f, 0f, 0f, 0f);
			return;
		}
		float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
		foreach (var pt in positions)
		{
			float x = (pt.X - 4) * blockScale, y = (pt.Y - 4) * blockScale;
			xMin = Mathf.Min(xMin, x - blockScale * 0.5f);
			yMin = Mathf.Min(yMin, y - blockScale * 0.5f);
			xMax = Mathf.Max(xMax, x + blockScale * 0.5f);
			yMax = Mathf.Max(yMax, y + blockScale * 0.5f);
		}
		Area = new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}

	/// <summary>Frames a rectangle instead of cells.</summary>
	public void SetRect(Rect rect)
	{
		Cells = null;
		Area = rect;
	}

	/// <summary>Starts the dashes running along the frame.</summary>
	public void AnimateTex()
	{
		animating = true;
		TexOffset = 0f;
	}

	void Update()
	{
		if (animating)
			TexOffset = (TexOffset + texSpeed * Time.deltaTime) % 1f;
	}
}
