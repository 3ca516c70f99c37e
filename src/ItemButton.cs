using UnityEngine;

/// <summary>
/// One item button of the play overlay (its tk2dUIToggleButton sits beside it): shows the wallet's
/// count of its item ("+" when there is none, to buy) or, while locked, the lock. While its item is
/// equipped it passes the taps on the board to ItemUseManager.
/// </summary>
public class ItemButton : MonoBehaviour
{
	public GAME_ITEM itemType;
	public bool isLocked;
	public TMPro.TextMeshPro countText;
	public GameObject lockIcon;

	private void Start()
	{
		UpdateItem();
	}

	private void OnEnable()
	{
		JMFRelay.OnClickPanel += OnClickPanel;
	}

	private void OnDisable()
	{
		JMFRelay.OnClickPanel -= OnClickPanel;
		ItemUseManager.RemoveColorSwitcher();
	}

	public void Reset(bool isLock)
	{
		isLocked = isLock;
		GetComponent<tk2dUIToggleButton>().IsOn = false;
		UpdateItem();
	}

	public void UpdateItem()
	{
		lockIcon.SetActive(isLocked);
		countText.gameObject.SetActive(!isLocked);
		int count = PriveLio.Wallet.GetItemCount(ItemUseManager.GetItemName(itemType));
		countText.text = count > 0 ? count.ToString() : "+";
	}

	private void OnClickPanel(Point pt)
	{
		PlayOverlayHandler overlay = GetOverlay();
		// Only the button switched on takes the tap: two buttons may carry the same item once the
		// buttons are rearranged, and the tap must be used once.
		if (overlay.equipment == itemType && GetComponent<tk2dUIToggleButton>().IsOn)
		{
			ItemUseManager.Use(overlay, pt);
		}
	}

	private PlayOverlayHandler GetOverlay()
	{
		Transform t = transform.parent;
		while (t.GetComponent<PlayOverlayHandler>() == null)
		{
			t = t.parent;
		}
		return t.GetComponent<PlayOverlayHandler>();
	}
}
