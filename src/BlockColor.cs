using UnityEngine;

/// <summary>
/// Holds the colours of the blocks; EffectManager names its per-colour effects after them.
/// </summary>
public class BlockColor : MonoBehaviour
{
	public enum COLOR_TYPE
	{
		RED,
		YELLOW,
		GREEN,
		BLUE,
		PURPLE,
		ORANGE,
	}
}
