using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools objects by prefab name: GetItem hands out an abandoned object of that name, or a new one made
/// from the prefab "Prefabs/name" in Resources; Abandon keeps it for reuse.
/// </summary>
public static class BMPool
{
	static readonly List<GameObject> abandoned = new List<GameObject>();

	public static GameObject GetItem(string name, Transform parent = null)
	{
		abandoned.RemoveAll(go => go == null);
		GameObject item = abandoned.Find(go => go.name == name);
		if (item != null)
		{
			abandoned.Remove(item);
		}
		else
		{
			item = (GameObject)Object.Instantiate(Resources.Load("Prefabs/" + name));
			item.name = name;
		}

		item.transform.SetParent(parent, false);
		item.SetActive(true);
		foreach (BMRecycler recycler in item.GetComponents<BMRecycler>())
			recycler.Reset();
		return item;
	}

	public static T GetItem<T>(string name, Transform parent = null) where T : Component
	{
		return GetItem(name, parent).GetComponent<T>();
	}

	public static void Abandon(GameObject go)
	{
		if (go == null || abandoned.Contains(go))
			return;
		go.SetActive(false);
		abandoned.Add(go);
	}
}
