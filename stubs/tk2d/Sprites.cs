// Stand-in for the 2D Toolkit (tk2d) sprites: the sprite's name, colour and scale, and a sliced
// sprite's dimensions and borders. Nothing is drawn; the values are kept for the scripts and the host.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	string currentSprite = "";

	public string spriteName { get { return currentSprite; } set { currentSprite = value; } }
	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;

	/// <summary>Shows the sprite of that name; true when the name is a sprite of the collection (every name is, here).</summary>
	public bool SetSprite(string newSpriteName)
	{
		currentSprite = newSpriteName;
		return true;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public float borderLeft;
	public float borderRight;
	public Vector2 dimensions { get; set; } = new Vector2(100, 100);
}

public class tk2dProgress : MonoBehaviour
{
	public float Percent { get; set; }
}
