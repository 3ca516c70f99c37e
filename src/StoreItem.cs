using UnityEngine;

/// <summary>
/// A row of the store page: its object is named after the shop item that it sells.
/// </summary>
public class StoreItem : MonoBehaviour
{
	public string GetStoreName()
	{
		return gameObject.name;
	}
}
