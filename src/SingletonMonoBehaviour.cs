using UnityEngine;

/// <summary>
/// A behaviour with one instance in the scene, reached through Instance once it has woken.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get { return instance; }
	}

	protected virtual void Awake()
	{
		instance = this as T;
	}
}
