using UnityEngine;

/// <summary>
/// An object that BMPool hands out and takes back; Reset undoes its last use when it is handed out again.
/// </summary>
public class BMRecycler : MonoBehaviour
{
	public virtual void Reset()
	{
		CancelInvoke();
		StopAllCoroutines();
	}
}
