// Stand-in for the 2D Toolkit (tk2d) UI: an item that is tapped (as tk2d's own SimulateClick, it raises
// its event and sends its message to its target), toggle buttons, masks, the scrollable area and pages that slide.
using System;
using Holoville.HOTween;
using UnityEngine;

public class tk2dUIBaseItemControl : MonoBehaviour
{
}

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";
	public bool isHoverEnabled;

	public event Action<tk2dUIItem> OnClickUIItem;

	/// <summary>A tap on the item.</summary>
	public void SimulateClick()
	{
		var toggle = GetComponent<tk2dUIToggleButton>();
		if (toggle != null) toggle.IsOn = !toggle.IsOn;
		OnClickUIItem?.Invoke(this);
		if (sendMessageTarget != null && SendMessageOnClickMethodName != "")
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
	}
}

public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
	public bool IsOn { get; set; }
}

public class tk2dUIMask : MonoBehaviour
{
	public Vector2 size = new Vector2(1, 1);

	/// <summary>Rebuilds the mask's mesh at its size: nothing is drawn here.</summary>
	public void Build()
	{
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength { get; set; }
	public float VisibleAreaLength { get; set; }

	/// <summary>The scroll position, from 0 (top) to 1 (bottom).</summary>
	public float Value { get; set; }
}

/// <summary>Pages side by side in the content, pageWidth apart: a page change tells onChangedPage at once, then slides the content to the page.</summary>
public class tk2dUIScrollPage : MonoBehaviour
{
	public Transform content;
	public GameObject[] pages = new GameObject[0];
	public float pageWidth = 10;
	/// <summary>Told of the page as soon as it is asked for, before the view slides to it: the page's handler (an IScrollPage's OnChangedPage).</summary>
	public Action<tk2dUIScrollPage, GameObject, int> onChangedPage;

	public int CurrentPage { get; private set; }

	public void ChangePage(int pageIndex, bool immediately, float duration)
	{
		CurrentPage = pageIndex;
		if (onChangedPage != null)
			onChangedPage(this, pageIndex >= 0 && pageIndex < pages.Length ? pages[pageIndex] : null, pageIndex);
		if (content == null)
			return;
		var target = new Vector3(-pageWidth * pageIndex, content.localPosition.y, content.localPosition.z);
		HOTween.Kill(content);
		if (immediately || duration <= 0)
			content.localPosition = target;
		else
			HOTween.To(content, duration, new TweenParms().Prop("localPosition", target).Ease(EaseType.EaseOutQuad));
	}
}
