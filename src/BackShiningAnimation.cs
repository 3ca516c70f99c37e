/*
 * Loops a glow on a sprite: after four seconds hidden it fades in, turns a quarter turn and fades
 * out, in a coroutine started on enable and stopped, with its tweens, on disable.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class BackShiningAnimation : MonoBehaviour {

	public tk2dSprite circle;

	public BackShiningAnimation ()
	{
	}

	void OnEnable ()
	{
		// Started by name so OnDisable can stop it by the same name.
		StartCoroutine ("CoDo");

	}

	void OnDisable ()
	{
		HOTween.Kill (circle.transform);
		HOTween.Kill (circle);
		StopCoroutine ("CoDo");
	}

	IEnumerator<WaitForSeconds> CoDo ()
	{
		circle.color = new Color (1, 1, 1, 0);
		while (true) {
			yield return new WaitForSeconds (4.0f);
			circle.transform.localRotation = Quaternion.identity;
			TweenParms parm = new TweenParms ().Prop ("color", new Color (1, 1, 1, 0.65f));
			HOTween.To (circle, 1f, parm);

			parm = new TweenParms ().Prop ("localRotation", new PlugQuaternion (new Vector3 (0f, 0f, 90f)).Beyond360 ());
			HOTween.To (circle.transform, 2f, parm);
			// Fade-out begins one second in, so it ends together with the two-second rotation.
			yield return new WaitForSeconds (1.0f);
			parm = new TweenParms ().Prop ("color", new Color (1, 1, 1, 0));
			HOTween.To (circle, 1f, parm);
			

			yield return new WaitForSeconds (1.0f);
		}
	}
}
