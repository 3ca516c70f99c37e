using UnityEngine;

/// <summary>
/// The jar on a jam jar panel: it takes pieces of its colour from the cell above until its
/// durability is spent, and shows how full it is.
/// </summary>
public class JamJar : MonoBehaviour
{
	public int Durability { get; set; }

	public void SetSprite()
	{
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		if (sprite != null) sprite.spriteName = "jamjar_" + Mathf.Max(Durability, 0);
	}
}
