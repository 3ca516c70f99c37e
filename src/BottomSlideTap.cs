using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The tab bar under the world map's pages: the hover mark slides under the button of the page shown.
/// </summary>
public class BottomSlideTap : MonoBehaviour
{
	public GameObject[] buttons;
	public Transform hover;

	/// <summary>The name of the button that the hover mark is under.</summary>
	public string Current { get; private set; }

	public void SlideHover(string buttonName)
	{
		foreach (var button in buttons)
		{
			if (button.name != buttonName)
				continue;
			Current = buttonName;
			Vector3 pos = hover.localPosition;
			pos.x = button.transform.localPosition.x;
			HOTween.Kill(hover);
			HOTween.To(hover, 0.2f, new TweenParms().Prop("localPosition", pos).Ease(EaseType.EaseOutQuad));
			return;
		}
	}
}
