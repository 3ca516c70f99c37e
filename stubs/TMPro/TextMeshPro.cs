// Stand-in for TextMesh Pro: a text with its colour, font and size. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public float fontSize { get; set; } = 36;
		public TextMeshProFont font { get; set; }
	}

	public class TextMeshProFont : ScriptableObject
	{
	}
}
