using UnityEngine;

/// <summary>
/// A pooled recycler type with no behavior of its own.
/// </summary>
public class Change_block : BMRecycler {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
