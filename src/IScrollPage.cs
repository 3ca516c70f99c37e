using UnityEngine;

/// <summary>
/// The handler of a paged view: told when a page is updated and when the view has moved to a page.
/// </summary>
public interface IScrollPage
{
	void OnUpdatePage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex);
	void OnChangedPage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex);
}
