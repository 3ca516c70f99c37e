/*
 * Recyclable component carrying a ParticleSystem reference assigned in the inspector.
 */
using UnityEngine;

public class Block_Crash_Effect : BMRecycler {
	//특수블럭 이펙트
	public ParticleSystem blockCrashEffect;

	public void ShowLineEffect() {


	}
}
